/*
 * ScriptableObject installer that parses the names text asset as JSON into a NameList and binds it
 * alongside a single RandomNameGenerator.
 */
using RALVALOR.Core.Util.Randomness;
using RALVALOR.Core.Util.Randomness.RandomNameGenerator;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Configuration
{
    [CreateAssetMenu(fileName = "RandomNamesGenerator", menuName = "RALVALOR/Agents/RandomNamesGenerator")]
    public class RandomNamesInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private TextAsset names;

        public override void InstallBindings()
        {
            // JsonUtility matches fields by name, so the JSON keys must match NameList's
            // serialized fields.
            Container.Bind<NameList>().FromInstance(JsonUtility.FromJson<NameList>(names.text));
            Container.Bind<RandomNameGenerator>().AsSingle();
        }
    }
}
