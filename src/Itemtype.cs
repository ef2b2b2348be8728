/*
 * Lists item categories with explicit values from 1, so zero matches none.
 */
using UnityEngine;


public enum Itemtype
{
    
    Gold = 1,
	
    HaftInven = 2,

    Inven = 3,

    Uable = 4,
    
    Quest = 5,
}
