/*
 * Keeps a set of tags on one thing and publishes the whole set whenever an Add or Remove actually
 * changes it.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace RALVALOR.Core.Models
{
    /// <summary>
    /// The tags of something of the world (selected, marked, ...).
    /// </summary>
    public class Tags
    {
        private readonly HashSet<Tag> _tags = new();
        private readonly Subject<ISet<Tag>> _tagsChanged = new();

        public bool Contains(Tag tag)
        {
            return _tags.Contains(tag);
        }

        public void Add(Tag tag)
        {
            if (_tags.Add(tag))
            {
                // A copy is sent, so a subscriber's snapshot does not change later; adding a tag
                // that is already present sends nothing.
                _tagsChanged.OnNext(new HashSet<Tag>(_tags));
            }
        }

        public void Remove(Tag tag)
        {
            // Removing a tag that is not there sends nothing.
            if (_tags.Remove(tag))
            {
                _tagsChanged.OnNext(new HashSet<Tag>(_tags));
            }
        }

        /// <summary>
        /// All tags after each change.
        /// </summary>
        public IObservable<ISet<Tag>> OnTagsChangedAObservable()
        {
            return _tagsChanged;
        }
    }
}
