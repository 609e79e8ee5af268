/*
 * Binds a slider to the saved volume: it starts at GlobalParam's value, and each change is written
 * back and applied through the sound player.
 */
using UnityEngine;

public class VolumeSlider : MonoBehaviour
{
    void Awake()
    {
        UISlider slider = GetComponent<UISlider>();
        EventDelegate.Add(slider.onChange,MyOnChange);
        slider.value = GlobalParam.Inst.Volume;
    }
    void MyOnChange()
    {
        GlobalParam.Inst.Volume = UIProgressBar.current.value;
        Singleton<SoundPlayer>.instance.update();
    }
}
