/*
 * Sets the mouse-wheel scroll step of each ScrollView in the given element's tree to 300; nothing
 * is returned, so the change stays for those views.
 */
using UnityEngine.UIElements;

namespace RALVALOR.Game.Util.UiToolkit
{
	public static class ScrollViewSpeedAdjustment
	{
		public static void Initialize(VisualElement visualElement)
		{
			visualElement
				.Query<ScrollView>()
				.Build()
				.ForEach(Adjust);
		}

		private static void Adjust(ScrollView scrollView)
		{
			scrollView.mouseWheelScrollSize = 300f;
		}
	}
}
