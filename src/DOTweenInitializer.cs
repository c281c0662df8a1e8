/*
 * Sets up DOTween once at startup: tween recycling off, safe mode on, logging from game settings,
 * capacity for 100 tweens and 200 sequences.
 */
using DG.Tweening;
using RALVALOR.Core;
using Zenject;

namespace RALVALOR.Game
{
	public class DOTweenInitializer : IInitializable
	{
		[Inject]
		public DOTweenInitializer()
		{
			
		}
		
		public void Initialize()
		{
			DOTween.Init(recycleAllByDefault: false, true, GameSettings.DoTweenLogBehaviour);
			DOTween.SetTweensCapacity(100, 200);
		}
	}
}
