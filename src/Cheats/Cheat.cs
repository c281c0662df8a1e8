/*
 * Pairs a display name and a key chord with an action: the chord is a modifier key chosen by the
 * activation mode plus a main key. Execute runs the stored action, and Localize builds a label for
 * the chord, such as "Name (LeftControl + 1)".
 */
using System;
using UnityEngine;

namespace RALVALOR.Game.Cheats
{
    public class Cheat
    {
        private readonly string _name;
        private readonly Action _action;

        public Cheat(string name, CheatActivationMode activationMode, KeyCode key, Action action)
        {
            _name = name;
            Key = key;
            _action = action;
            ActivationMode = activationMode;
        }

        public KeyCode Key { get; }
        public CheatActivationMode ActivationMode { get; }

        public void Execute() => _action();

        public string Localize()
        {
            // Digit keys have enum names like Alpha1, so removing "Alpha" turns that into 1; other
            // key names pass through unchanged.
            string localizedKey = Key.ToString().Replace("Alpha", "");
            return $"{_name} ({ActivationMode.GetAssociatedKey()} + {localizedKey})";
        }
    }

    public static class CheatActivationModeExtensions
    {
        /// <summary>
        /// Maps an activation mode to the modifier key shown in labels; any mode other than Normal
        /// or Alternate yields KeyCode.None.
        /// </summary>
        public static KeyCode GetAssociatedKey(this CheatActivationMode cheatActivationMode) =>
            cheatActivationMode switch
            {
                CheatActivationMode.Normal => KeyCode.LeftControl,
                CheatActivationMode.Alternate => KeyCode.LeftAlt,
                _ => KeyCode.None,
            };
    }
}
