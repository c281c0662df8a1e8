using System;

namespace RALVALOR.Core.Models.Graphics.Profiles.Trees
{
    public class TreesGraphics
    {
        internal GraphicsValue<TreesGraphicsChange> Change { get; } = new(new TreesGraphicsChange());

        public TreesGraphicsChange TreesGraphicsChange => Change.Value;

        /// <summary>
        /// The look of the trees at once on subscription, then at each change.
        /// </summary>
        public IObservable<TreesGraphicsChange> OnTreeTypeChangedAsObservable() => Change.AsObservable();
    }
}
