/*
 * Editor-created asset holding the intro cut scene subtitles; the field starts as a new instance,
 * so it is not null when the asset is created.
 */
using RALVALOR.Core.Models.CutScenes.Intro.Subtitles;
using UnityEngine;

namespace RALVALOR.Game.Configuration.Scriptables
{
    [CreateAssetMenu(menuName = "RALVALOR/CutScenes/Intro/Subtitles", fileName = "IntroCutSceneSubtitles")]
    public class ScriptableIntroCutSceneSubtitles : ScriptableObject
    {
        [SerializeField] private IntroCutSceneSubtitles subtitles = new();
        
        public IntroCutSceneSubtitles Subtitles => subtitles;
    }
}
