/*
 * Mirrors the value of the nearest parent Slider into the Text on this object, setting it once in
 * Start and again on every value change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderValueText : MonoBehaviour
{
    
    private Slider slider;
    private Text label;

    private void Start() {
        label = GetComponent<Text>();
        slider = GetComponentInParent<Slider>();
        slider.onValueChanged.AddListener((float x) => OnSliderChange(x));
        SetLabel(slider.value);
    }

    private void OnSliderChange(float value) {
        SetLabel(value);
    }

    private void SetLabel(float value) { 
        label.text = value.ToString();
    }

}
