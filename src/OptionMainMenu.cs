/*
 * Options panel that ties three sliders and a quality label to values shared through StaticClass.
 * OnEnable fills the sliders from StaticClass, Start registers listeners and applies the current
 * slider values once, and each change writes back to StaticClass. OnDisable saves the three values
 * to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
public class OptionMainMenu : MonoBehaviour
{
    public Text txt_graphics;
    public Slider slider_grass;
    public Slider slider_music;
    public Slider slider_effect;

    /// <summary>
    /// Only when true does a grass change also reach Terrain.activeTerrain.
    /// </summary>
    public bool is_terrain;
    // Use this for initialization
    void Start()
    {
        this.txt_graphics.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
        this.slider_music.onValueChanged.AddListener(ChangeValue_Music);
        // Listeners only fire on later changes, so each value is applied once by hand here.
        ChangeValue_Music(slider_music.value);

        this.slider_effect.onValueChanged.AddListener(ChangeValue_Effect);
        ChangeValue_Effect(slider_effect.value);

        this.slider_grass.onValueChanged.AddListener(ChangeValue_Grass);
        ChangeValue_Grass(slider_grass.value);
    }
    private void ChangeValue_Music(float value)
    {
        StaticClass.volume_sound_music_current = value;
        StaticClass.isChangeVolumeMusic = true;
    }
    private void ChangeValue_Effect(float value)
    {
        StaticClass.volume_sound_effect_current = value;
    }
    private void ChangeValue_Grass(float value)
    {
        StaticClass.grass_current = value;
        if (is_terrain)
        {
            // The grass slider value goes straight through as the terrain's detail density.
            Terrain.activeTerrain.detailObjectDensity = value;
        }
    }
    private void ChangeValue_Light(float value)
    {

    }
    public void btn_graphics_pre_click()
    {
        QualitySettings.DecreaseLevel();
        // Re-read the level after the step, so the label shows the level actually in effect.
        this.txt_graphics.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
    }
    public void btn_graphics_next_click()
    {
        QualitySettings.IncreaseLevel();
        this.txt_graphics.text = QualitySettings.names[QualitySettings.GetQualityLevel()];
    }
    private void OnEnable()
    {
        // Once Start has added the listeners, setting a slider to a different value here runs its
        // handler.
        this.slider_music.value = StaticClass.volume_sound_music_current;
        this.slider_effect.value = StaticClass.volume_sound_effect_current;
        this.slider_grass.value = StaticClass.grass_current;
    }
    private void OnDisable()
    {
        PlayerPrefs.SetFloat("P_F_Music", StaticClass.volume_sound_music_current);
        PlayerPrefs.SetFloat("P_F_Effect", StaticClass.volume_sound_effect_current);
        PlayerPrefs.SetFloat("P_F_Grass", StaticClass.grass_current);
    }
}
