// Stand-in for Rotorz.Extras.Collections.EditableEntryAttribute (names the inspector entry type of an ordered dictionary).
using System;

namespace Rotorz.Extras.Collections
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class EditableEntryAttribute : Attribute
    {
        public EditableEntryAttribute(Type entryType) { EntryType = entryType; }

        public Type EntryType { get; private set; }
    }
}
