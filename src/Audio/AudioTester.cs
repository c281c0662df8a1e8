/*
 * Builds a standalone audio test bench: it loads the "Fabric" scene additively, fills two
 * dropdowns from FabricEventName values, and wires sliders, toggles and buttons to Fabric global
 * switches and parameters, to exposed volumes and snapshots on an audio mixer, and to the
 * positions of a camera transform and an SFX emitter. Unity runs Awake before Start, so the
 * dropdown lists and the Fabric wrapper already exist when Start adds listeners and posts the main
 * menu music. Each event list shares its indexes with its dropdown's options, so a dropdown's
 * selected value indexes straight into the list. The InGame and InMenu toggles are kept as
 * opposites of each other.
 */
using System.Collections.Generic;
using System.Linq;
using Fabric;
using RALVALOR.Core.Audio.Fabric;
using RALVALOR.Core.Util;
using TMPro;
using RALVALOR.Core.Audio;
using RALVALOR.Game.Audio.Music;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace RALVALOR.Game.Audio
{
    public class AudioTester : MonoBehaviour
    {
        public Slider CamHeightSlider;
        public Slider EmitterXSlider;
        public Slider EmitterZSlider;

        public Slider VolMasterSlider;
        public Slider VolMusicSlider;
        public Slider VolSfxSlider;

        public Slider FearSlider;
        public Slider DiscontentSlider;
        public Slider CohesionSlider;
        public Slider RainSlider;
        public Slider LocustsSlider;

        public Toggle NightToggle;
        public Toggle EclipseToggle;
        public Toggle FloodToggle;
        public Toggle LocustToggle;
        public Toggle CataclysmToggle;
        public Toggle RiotToggle;
        public Toggle PanicToggle;
        public Toggle InnerConflictToggle;
        public Toggle AgentInDangerToggle;
        public Toggle InGameToggle;
        public Toggle InMenuToggle;

        public TMP_Dropdown NotificationDropdown;
        public Button TriggerNotificationButton;
        public TMP_Dropdown SfxDropdown;
        public Button TriggerSfxButton;

        public AudioMixer MainAudioMixer;
        public Transform CamHeightTransform;
        public Transform SfxEmitterTransform;

        /// <summary>
        /// Holds each AudioTesterSlider created in Start, pairing a slider with a Fabric global
        /// parameter.
        /// </summary>
        private List<AudioTesterSlider> _monitoredSliders = new List<AudioTesterSlider>();
        /// <summary>
        /// Same order as NotificationDropdown's options, so option i posts element i.
        /// </summary>
        private List<FabricEventName> _notificationEvents;
        /// <summary>
        /// Same order as SfxDropdown's options, so option i posts element i.
        /// </summary>
        private List<FabricEventName> _sfxEvents;

        private void Awake()
        {
            SceneManager.LoadScene("Fabric", LoadSceneMode.Additive);
            
            // Maps each UI_Notifications_ enum value to its name with that prefix removed, so the
            // dropdown shows short labels. ToDictionary throws if two values produce the same
            // label.
            Dictionary<string, FabricEventName> notificationEvents = Enums
                .GetValues<FabricEventName>()
                .Where(value => value.ToString().StartsWith("UI_Notifications_"))
                .ToDictionary(value => value.ToString().Replace("UI_Notifications_", ""), value => value);
            // A Dictionary lists Values in the same order as Keys, which keeps this list aligned
            // with the options added below.
            _notificationEvents = notificationEvents.Values.ToList();
            NotificationDropdown.ClearOptions();
            NotificationDropdown.AddOptions(notificationEvents.Keys.ToList());

            // Takes SFX_ and UI_ values but leaves out the notification values, which already have
            // their own dropdown. Here each full enum name is its own label.
            Dictionary<string, FabricEventName> sfxEvents = Enums
                .GetValues<FabricEventName>()
                .Where(value => (value.ToString().StartsWith("SFX_") || value.ToString().StartsWith("UI_")) &&
                                !value.ToString().StartsWith("UI_Notificat"))
                .ToDictionary(value => value.ToString(), value => value);
            _sfxEvents = sfxEvents.Values.ToList();
            SfxDropdown.ClearOptions();
            SfxDropdown.AddOptions(sfxEvents.Keys.ToList());
            
            
            // The wrapper and its holder are built with new and initialized in Awake, so Fabric is
            // set up before Start posts any event.
            IFabricEventManagerWrapper wrapper = new FabricEventManagerWrapper();
            FabricEventManagerWrapperInstanceHolder instanceHolder = new FabricEventManagerWrapperInstanceHolder(wrapper);
            
            instanceHolder.Initialize();
        }

        private void Start()
        {
            // Expects a MainSceneMusicDirector on the same GameObject. Without one, GetComponent
            // returns null and this call throws.
            GetComponent<MainSceneMusicDirector>().TurnOn();
            
            _monitoredSliders.Add(new AudioTesterSlider(CamHeightSlider, FabricGlobalParameterName.ZOOM));
            _monitoredSliders.Add(new AudioTesterSlider(FearSlider, FabricGlobalParameterName.FEAR));
            _monitoredSliders.Add(new AudioTesterSlider(DiscontentSlider, FabricGlobalParameterName.DISCONTENT));
            _monitoredSliders.Add(new AudioTesterSlider(CohesionSlider, FabricGlobalParameterName.COHESION));
            
            RainSlider.onValueChanged.AddListener(UpdateRain);
            LocustsSlider.onValueChanged.AddListener(UpdateLocusts);

            EmitterXSlider.onValueChanged.AddListener(UpdateEmitterX);
            EmitterZSlider.onValueChanged.AddListener(UpdateEmitterZ);
            // These listeners are added before the values are set, so a value change here runs
            // UpdateEmitterX/Z and centres the emitter at x = 0, z = 0 (0.5 * 30 - 15).
            // CamHeightSlider gets its UpdateCamHeight listener only later, so its change here
            // does not move the camera transform.
            EmitterXSlider.value = 0.5f;
            EmitterZSlider.value = 0.5f;
            CamHeightSlider.value = 0.5f;

            VolMasterSlider.onValueChanged.AddListener(UpdateVolMaster);
            VolMusicSlider.onValueChanged.AddListener(UpdateVolMusic);
            VolSfxSlider.onValueChanged.AddListener(UpdateVolSfx);

            InGameToggle.onValueChanged.AddListener(UpdateInGame);
            InMenuToggle.onValueChanged.AddListener(UpdateInMenu);

            NightToggle.onValueChanged.AddListener(UpdateNightToggle);
            EclipseToggle.onValueChanged.AddListener(UpdateEclipseToggle);
            FloodToggle.onValueChanged.AddListener(UpdateFloodToggle);
            LocustToggle.onValueChanged.AddListener(UpdateLocustToggle);
            CataclysmToggle.onValueChanged.AddListener(UpdateCataclysmToggle);

            RiotToggle.onValueChanged.AddListener(UpdateRiotToggle);
            PanicToggle.onValueChanged.AddListener(UpdatePanicToggle);
            InnerConflictToggle.onValueChanged.AddListener(UpdateInnerConflictToggle);
            AgentInDangerToggle.onValueChanged.AddListener(UpdateAgentInDangerToggle);

            TriggerNotificationButton.onClick.AddListener(OnTriggerNotification);
            TriggerSfxButton.onClick.AddListener(OnTriggerSfx);

            CamHeightSlider.onValueChanged.AddListener(UpdateCamHeight);

            // With unscaled time, snapshot transitions keep running even when Time.timeScale is 0.
            MainAudioMixer.updateMode = AudioMixerUpdateMode.UnscaledTime;
            MainAudioMixer.FindSnapshot("Main").TransitionTo(1);
            
            FabricEventManager.PostEvent(FabricEventName.MUS_MainMenu_Static, EventAction.PlaySound);
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.GAME_STATE, "Main");
            
            // If this changes the toggle, it fires UpdateInGame(true), which sets the VIEW switch
            // to main and unchecks InMenuToggle.
            InGameToggle.isOn = true;
        }

        private void Update()
        {
        }

        public void OnTriggerNotification()
        {
            int index = NotificationDropdown.value;
            // Switching InMenu on runs UpdateInMenu, which turns InGame off, and
            // UpdateInGame(false) then moves to the event view and the EventOverlay snapshot
            // before the notification plays.
            InMenuToggle.isOn = true;
            FabricEventManager.PostEvent(_notificationEvents[index], EventAction.PlaySound);
        }

        public void OnTriggerSfx()
        {
            int index = SfxDropdown.value;
            // The emitter GameObject is passed so the sound plays from the position set by the
            // emitter X/Z sliders.
            FabricEventManager.PostEvent(_sfxEvents[index], EventAction.PlaySound, SfxEmitterTransform.gameObject);
        }

        public void UpdateCamHeight(float val)
        {
            // Scales the slider value by 15 for height, for example 0.5 gives y = 7.5, and always
            // resets x and z to 0.
            CamHeightTransform.position = new Vector3(x: 0, y: val * 15, z: 0);
        }

        public void UpdateEmitterX(float val)
        {
            // Maps the slider value onto x from -15 to 15: 0 gives -15, 0.5 gives 0 and 1 gives
            // 15. Y and z keep their current values.
            SfxEmitterTransform.position = new Vector3(x: val * 30 - 15, y: SfxEmitterTransform.position.y, z: SfxEmitterTransform.position.z);
            // The label is looked up by child name on every change and is skipped when no child
            // named "ValueLabel" exists.
            Transform valueLabel = EmitterXSlider.transform.Find("ValueLabel");
            if (valueLabel != null)
            {
                valueLabel.GetComponent<TextMeshProUGUI>().text = val.ToString();
            }
        }

        public void UpdateEmitterZ(float val)
        {
            // Same mapping as UpdateEmitterX, applied to z.
            SfxEmitterTransform.position = new Vector3(x: SfxEmitterTransform.position.x, y: SfxEmitterTransform.position.y, z: val * 30 - 15);
            Transform valueLabel = EmitterZSlider.transform.Find("ValueLabel");
            if (valueLabel != null)
            {
                valueLabel.GetComponent<TextMeshProUGUI>().text = val.ToString();
            }
        }

        /// <summary>
        /// Maps a slider value to a mixer attenuation in decibels: 1 gives 0 dB, 0.5 gives -40 dB
        /// and 0 gives -80 dB. Min caps the result at 0 dB for values above 1.
        /// </summary>
        private float ToDb(float sliderVal)
        {
            return Mathf.Min((1 - sliderVal) * -80, 0);
        }

        public void UpdateVolMaster(float val)
        {
            Transform valueLabel = VolMasterSlider.transform.Find("ValueLabel");
            if (valueLabel != null)
            {
                valueLabel.GetComponent<TextMeshProUGUI>().text = val.ToString();
            }
            // "MasterVolume" has to be an exposed parameter on MainAudioMixer for SetFloat to have
            // any effect.
            MainAudioMixer.SetFloat("MasterVolume", ToDb(val));
        }

        public void UpdateVolMusic(float val)
        {
            Transform valueLabel = VolMusicSlider.transform.Find("ValueLabel");
            if (valueLabel != null)
            {
                valueLabel.GetComponent<TextMeshProUGUI>().text = val.ToString();
            }
            MainAudioMixer.SetFloat("MusicVolume", ToDb(val));
        }

        public void UpdateVolSfx(float val)
        {
            Transform valueLabel = VolSfxSlider.transform.Find("ValueLabel");
            if (valueLabel != null)
            {
                valueLabel.GetComponent<TextMeshProUGUI>().text = val.ToString();
            }
            MainAudioMixer.SetFloat("SfxVolume", ToDb(val));
        }

        public void UpdateRain(float val)
        {
            // The null-conditional returns a null label when no "ValueLabel" child exists. The
            // switch update sits inside that null check.
            TextMeshProUGUI valueLabel = RainSlider.transform.Find("ValueLabel")?.GetComponent<TextMeshProUGUI>();
            if (valueLabel != null)
            {
                // The cast truncates, so 2.7 becomes switch value "2".
                int rainVal = (int)val;
                FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.RAIN, rainVal.ToString());
                valueLabel.text = rainVal.ToString();
            }
        }

        public void UpdateLocusts(float val)
        {
            TextMeshProUGUI valueLabel = LocustsSlider.transform.Find("ValueLabel")?.GetComponent<TextMeshProUGUI>();
            if (valueLabel != null)
            {
                // Truncates the same way as UpdateRain, for example 1.9 becomes "1".
                int locustVal = (int)val;
                FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.LOCUSTS, locustVal.ToString());
                valueLabel.text = locustVal.ToString();
            }
        }

        public void UpdateInGame(bool inGame)
        {
            if (inGame)
            {
                FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.VIEW, FabricCurrentViewValue.FABRIC_CURRENTVIEW_MAIN.ToString());
                MainAudioMixer.FindSnapshot("Main").TransitionTo(1);
            }
            else
            {
                FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.VIEW, FabricCurrentViewValue.FABRIC_CURRENTVIEW_EVENT.ToString());
                MainAudioMixer.FindSnapshot("EventOverlay").TransitionTo(1);
            }

            // Sets the opposite toggle without notifying. Otherwise UpdateInMenu would run and set
            // InGameToggle again.
            InMenuToggle.SetIsOnWithoutNotify(!inGame);
        }

        public void UpdateInMenu(bool inMenu)
        {
            // Setting isOn fires UpdateInGame when the value changes, and that method applies the
            // view switch and snapshot.
            InGameToggle.isOn = !inMenu;
        }

        public void UpdateNightToggle(bool isNight)
        {
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.TIME_OF_DAY, isNight ? "Night" : "Day");
        }

        public void UpdateEclipseToggle(bool isEclipse)
        {
            // Eclipse, flood, cataclysm and locust all write the same EVENT_OVERRIDE switch, so
            // the last toggle changed decides it. Turning any one off sets "None" even while
            // another is still on.
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.EVENT_OVERRIDE, isEclipse ? "Eclipse" : "None");
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.ECLIPSE, isEclipse ? "true" : "false");
        }

        public void UpdateFloodToggle(bool isFlood)
        {
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.EVENT_OVERRIDE, isFlood ? "Flood" : "None");
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.FLOOD, isFlood ? "true" : "false");
        }

        public void UpdateCataclysmToggle(bool isCataclysm)
        {
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.EVENT_OVERRIDE, isCataclysm ? "Cataclysm" : "None");
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.CATACLYSM, isCataclysm ? "true" : "false");
        }

        public void UpdateLocustToggle(bool isLocust)
        {
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.EVENT_OVERRIDE, isLocust ? "Locust" : "None");
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.LOCUST_SWARM, isLocust ? "true" : "false");
        }

        public void UpdateInnerConflictToggle(bool isConflict)
        {
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.INNER_CONFLICT, isConflict ? "true" : "false");
        }

        public void UpdatePanicToggle(bool isPanic)
        {
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.PANIC, isPanic ? "true" : "false");
        }

        public void UpdateRiotToggle(bool isRiot)
        {
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.RIOT, isRiot ? "true" : "false");
        }

        public void UpdateAgentInDangerToggle(bool isInDanger)
        {
            FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.AGENT_DANGER, isInDanger ? "true" : "false");
        }
    }
}
