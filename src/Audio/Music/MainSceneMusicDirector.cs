/*
 * Chooses the in-game danger or relief music and two mixer settings from Fabric global switches.
 * TurnOn calls Initialize, which registers the object as listener for eleven switches and resets
 * its state. After that, each change of a registered switch re-runs CheckStateAndSendEvents. That
 * method reads the switches, derives night, disaster, turmoil and danger flags, and posts stinger
 * or relief events only when safety flips or the game has just been entered. Update accumulates
 * time spent in danger and maps the Dourness global parameter to the mixer each frame, and
 * OnDestroy unregisters the switches.
 */
using RALVALOR.Core.Audio.Fabric;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace RALVALOR.Game.Audio.Music{
	public class MainSceneMusicDirector : MonoBehaviour, global::Fabric.GlobalSwitch.IListener
	{
		[SerializeField][Inject] private AudioMixer _audioMixer;

		/// <summary>
		/// Danger must have lasted longer than this many unscaled seconds for the return to safety
		/// to play the fire relief one-shot instead of the relief loop.
		/// </summary>
		public float minDangerSecondsBeforeReliefCue = 30f;



		/// <summary>
		/// Set only by TurnOn; until then Update does nothing and OnSwitch ignores switch changes.
		/// </summary>
		bool _turnedOn = false;

		/// <summary>
		/// Safety as last announced through events, compared with each new reading to detect a
		/// flip.
		/// </summary>
		bool _isSafe = true;
		/// <summary>
		/// In-game value from the previous check; false here or after a reset makes the next
		/// in-game check post events.
		/// </summary>
		bool _isInGame = false;
		bool _isPopulationInTurmoil = false;
		bool _isDisasterActive = false;
		bool _isNight = false;
		/// <summary>
		/// Latched: set once any disaster, agent danger or turmoil is seen, and cleared only when
		/// safety returns or on reset.
		/// </summary>
		bool _isDangerous = false;
		bool _isAnyAgentInDanger = false;
		float _dangerSeconds;

		private void Update()
		{
			if (!_turnedOn)
				return;

			if (_isDangerous)
			{
				// Unscaled time keeps counting while the game is paused or slowed.
				_dangerSeconds += Time.unscaledDeltaTime;
			}

			var dourness = global::Fabric.EventManager.Instance._globalParameterManager.GetGlobalParameter(
				FabricGlobalParameterName.Dourness.ToFabricName());
			// For dourness between 0 and 1, squaring keeps the reverb change small at low values.
			// Example: dourness 0.5 gives 0.25, so DistanceReverb is -2200 + 350 = -1850 and
			// DistanceFilter is 20000 - 6000 = 14000; dourness 0 gives -2200 and 20000.
			float parameterOutput = dourness * dourness;
			_audioMixer.SetFloat("DistanceReverb", -2200 + parameterOutput * 1400f);
			_audioMixer.SetFloat("DistanceFilter", 20000 - dourness * 12000f);
		}

		private void OnDestroy()
		{
			Shutdown();
		}

		/// <summary>
		/// Registration and the reset run before the first check, and because the reset clears
		/// _isInGame, a first check that finds the game running always posts events.
		/// </summary>
		public void TurnOn()
		{
			_turnedOn = true;
			Initialize();
			CheckStateAndSendEvents();
		}

		/// <summary>
		/// Called by Fabric for each registered switch change; before TurnOn it returns true
		/// without reading any state.
		/// </summary>
		public bool OnSwitch(global::Fabric.GlobalSwitch.Switch @switch)
		{
			if (!_turnedOn)
				return true;

			return CheckStateAndSendEvents();
		}

		private bool CheckStateAndSendEvents()
		{
			global::Fabric.GlobalSwitch gSwitch;
			bool eventConsumed = false;

			// Local and false by default, so a missing AvoiderStrategyMusicState switch counts as
			// not in game and no events are posted.
			bool isInGame = false;

			var gSwitchManager = global::Fabric.EventManager.Instance._globalParameterManager._globalSwitches;

			gSwitch = gSwitchManager.FindItem(FabricGlobalSwitchName.AvoiderStrategyMusicState.ToFabricName());
			if (gSwitch != null)
			{
				isInGame = gSwitch.GetActiveSwitch()._name == "Main";
			}

			// The blizzard switch assigns the flag outright and the next three switches OR into
			// it; if the blizzard switch is missing, the previous call's value seeds the OR.
			gSwitch = gSwitchManager.FindItem(FabricGlobalSwitchName.blizzard_is_active.ToFabricName());
			if (gSwitch != null)
			{
				_isDisasterActive = gSwitch.GetActiveSwitch()._name == "true";
			}

			gSwitch = gSwitchManager.FindItem(FabricGlobalSwitchName.fire_is_active.ToFabricName());
			if (gSwitch != null)
			{
				_isDisasterActive = _isDisasterActive || gSwitch.GetActiveSwitch()._name == "true";
			}

			gSwitch = gSwitchManager.FindItem(FabricGlobalSwitchName.riot_is_active.ToFabricName());
			if (gSwitch != null)
			{
				_isDisasterActive = _isDisasterActive || gSwitch.GetActiveSwitch()._name == "true";
			}

			gSwitch = gSwitchManager.FindItem(FabricGlobalSwitchName.storm_is_active.ToFabricName());
			if (gSwitch != null)
			{
				_isDisasterActive = _isDisasterActive || gSwitch.GetActiveSwitch()._name == "true";
			}

			// As with the agent-danger flag below, a missing switch leaves the previous value in
			// place.
			gSwitch = gSwitchManager.FindItem(FabricGlobalSwitchName.DayNight_State.ToFabricName());
			if (gSwitch != null)
			{
				_isNight = gSwitch.GetActiveSwitch()._name == "Night";
			}


			gSwitch =
				gSwitchManager.FindItem(FabricGlobalSwitchName
					.AgentInDanger__BOOLean.ToFabricName());
			if (gSwitch != null)
			{
				_isAnyAgentInDanger = gSwitch.GetActiveSwitch()._name == "true";
			}

			// Cleared before the three turmoil switches so that any one reading true is enough and
			// turmoil from an earlier call does not linger.
			_isPopulationInTurmoil = false;
			gSwitch =
				gSwitchManager.FindItem(FabricGlobalSwitchName
					.PopulationInTurmoil__BOOLean.ToFabricName());
			if (gSwitch != null)
			{
				_isPopulationInTurmoil = _isPopulationInTurmoil || gSwitch.GetActiveSwitch()._name == "true";
			}

			gSwitch =
				gSwitchManager.FindItem(FabricGlobalSwitchName
					.Turmoil_Final_Check_BOOLean.ToFabricName());
			if (gSwitch != null)
			{
				_isPopulationInTurmoil = _isPopulationInTurmoil || gSwitch.GetActiveSwitch()._name == "true";
			}

			gSwitch = gSwitchManager.FindItem(FabricGlobalSwitchName.Final_Turmoil_Check.ToFabricName());
			if (gSwitch != null)
			{
				_isPopulationInTurmoil = _isPopulationInTurmoil || gSwitch.GetActiveSwitch()._name == "true";
			}


			// The OR-assign keeps the latch; agent danger feeds only this latch and the danger
			// timer, not nowSafe.
			_isDangerous |= _isDisasterActive || _isAnyAgentInDanger || _isPopulationInTurmoil;

			// Night alone makes the state unsafe, but it does not set the danger latch or start
			// the timer.
			bool nowSafe = !_isNight && !_isPopulationInTurmoil && !_isDisasterActive;

			if (isInGame)
			{
				// Events go out when safety flips or when the previous check was not in game, so
				// the current music state is announced on entry.
				if (_isSafe != nowSafe || isInGame != _isInGame)
				{
					FabricEventManager.SetGlobalSwitch(FabricGlobalSwitchName.danger__bOOLean,
						nowSafe ? "true" : "false");

					if (nowSafe)
					{
						FabricEventManager.PostEvent(FabricEventName.mix_stinger_loop, global::Fabric.EventAction.StopSound);
						FabricEventManager.PostEvent(FabricEventName.mix_relief_loop, global::Fabric.EventAction.PlaySound);

						// Example: with the default threshold of 30, danger that lasted 45 seconds
						// ends with the fire relief one-shot, while 20 seconds ends with the
						// relief loop.
						if (_isDangerous && _dangerSeconds > minDangerSecondsBeforeReliefCue)
						{
							FabricEventManager.PostEvent(FabricEventName.relief_fire_MUSIC_PLAY_oneshot,
								global::Fabric.EventAction.PlaySound);
						}
						else
						{
							FabricEventManager.PostEvent(FabricEventName.relief_loop_MUSIC_PLAY,
								global::Fabric.EventAction.PlaySound);
						}

						// Latch and timer restart here so the next danger episode is measured from
						// zero.
						_isDangerous = false;
						_dangerSeconds = 0f;
					}
					else
					{
						// Entering danger stops every relief sound before the disaster stinger and
						// the stinger mix loop are posted.
						FabricEventManager.PostEvent(FabricEventName.mix_relief_loop, global::Fabric.EventAction.StopSound);
						FabricEventManager.PostEvent(FabricEventName.relief_loop_MUSIC_PLAY, global::Fabric.EventAction.StopSound);
						FabricEventManager.PostEvent(FabricEventName.relief_fire_MUSIC_PLAY_oneshot,
							global::Fabric.EventAction.StopSound);
						FabricEventManager.PostEvent(FabricEventName.disaster_stinger_MUSIC_PLAY,
							(global::Fabric.EventAction)21);
						FabricEventManager.PostEvent(FabricEventName.mix_stinger_loop, global::Fabric.EventAction.PlaySound);
					}

					_isSafe = nowSafe;
					_isInGame = isInGame;
					eventConsumed = true;
				}
			}

			// Updated even outside the game, so coming back into the game later counts as a new
			// entry and posts events.
			_isInGame = isInGame;
			return eventConsumed;
		}

		/// <summary>
		/// Returns to the not-in-game, safe state with no danger time, so the next in-game check
		/// posts events.
		/// </summary>
		void InternalReset()
		{
			_isInGame = false;
			_isSafe = true;
			_isDangerous = false;
			_dangerSeconds = 0f;
		}

		void Initialize()
		{
			// Without a Fabric event manager or its parameter manager, both registration and the
			// reset are skipped.
			if (global::Fabric.EventManager.Instance == null || global::Fabric.EventManager.Instance._globalParameterManager == null)
				return;

			global::Fabric.EventManager.Instance._globalParameterManager.RegisterGlobalSwitchListener(
				FabricGlobalSwitchName.AvoiderStrategyMusicState.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.RegisterGlobalSwitchListener(
				FabricGlobalSwitchName.blizzard_is_active.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.RegisterGlobalSwitchListener(
				FabricGlobalSwitchName.riot_is_active.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.RegisterGlobalSwitchListener(
				FabricGlobalSwitchName.fire_is_active.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.RegisterGlobalSwitchListener(
				FabricGlobalSwitchName.storm_is_active.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.RegisterGlobalSwitchListener(
				FabricGlobalSwitchName.DayNight_State.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.RegisterGlobalSwitchListener(
				FabricGlobalSwitchName.AgentInDanger__BOOLean.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.RegisterGlobalSwitchListener(
				FabricGlobalSwitchName.PopulationInTurmoil__BOOLean.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.RegisterGlobalSwitchListener(
				FabricGlobalSwitchName.Turmoil_Final_Check_BOOLean.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.RegisterGlobalSwitchListener(
				FabricGlobalSwitchName.Final_Turmoil_Check.ToFabricName(), this);
			// This switch is not read by the check; registering it only makes view changes re-run
			// the check.
			global::Fabric.EventManager.Instance._globalParameterManager.RegisterGlobalSwitchListener(
				FabricGlobalSwitchName.CurrentView__AudioPrioritySwitch.ToFabricName(), this);

			InternalReset();
		}

		void Shutdown()
		{
			// Unregisters the same eleven switches that Initialize registered, and does nothing if
			// Fabric or its parameter manager is already gone.
			if (global::Fabric.EventManager.Instance == null || global::Fabric.EventManager.Instance._globalParameterManager == null)
				return;

			global::Fabric.EventManager.Instance._globalParameterManager.UnregisterGlobalSwitchListener(
				FabricGlobalSwitchName.blizzard_is_active.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.UnregisterGlobalSwitchListener(
				FabricGlobalSwitchName.riot_is_active.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.UnregisterGlobalSwitchListener(
				FabricGlobalSwitchName.fire_is_active.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.UnregisterGlobalSwitchListener(
				FabricGlobalSwitchName.storm_is_active.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.UnregisterGlobalSwitchListener(
				FabricGlobalSwitchName.AgentInDanger__BOOLean.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.UnregisterGlobalSwitchListener(
				FabricGlobalSwitchName.DayNight_State.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.UnregisterGlobalSwitchListener(
				FabricGlobalSwitchName.AvoiderStrategyMusicState.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.UnregisterGlobalSwitchListener(
				FabricGlobalSwitchName.PopulationInTurmoil__BOOLean.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.UnregisterGlobalSwitchListener(
				FabricGlobalSwitchName.Final_Turmoil_Check.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.UnregisterGlobalSwitchListener(
				FabricGlobalSwitchName.Turmoil_Final_Check_BOOLean.ToFabricName(), this);
			global::Fabric.EventManager.Instance._globalParameterManager.UnregisterGlobalSwitchListener(
				FabricGlobalSwitchName.CurrentView__AudioPrioritySwitch.ToFabricName(), this);
		}
	}
}
