/*
 * Binds a UI slider to a Fabric global parameter: every value change is written to an optional
 * child text label and forwarded to FabricEventManager.SetGlobalParameter.
 */
using TMPro;
using RALVALOR.Core.Audio.Fabric;
using UnityEngine;
using UnityEngine.UI;

namespace RALVALOR.Game.Audio
{
    public class AudioTesterSlider
    {
        private Slider _slider;
        private TextMeshProUGUI _valueLabel;
        private FabricGlobalParameterName _param;

        public AudioTesterSlider(Slider slider, FabricGlobalParameterName param)
        {
            _slider = slider;
            _param = param;
            // The label is optional; without a child named ValueLabel, OnChange only sets the
            // parameter.
            var valueLabel = _slider.transform.Find("ValueLabel");
            if (valueLabel != null)
            {
                _valueLabel = valueLabel.GetComponent<TextMeshProUGUI>();
            }

            _slider.onValueChanged.AddListener(OnChange);
        }

        public void OnChange(float val)
        {
            if (_valueLabel != null)
            {
                _valueLabel.text = val.ToString();
            }

            FabricEventManager.SetGlobalParameter(_param, val);
        }
    }
}
