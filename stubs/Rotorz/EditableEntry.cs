// Stand-in for Rotorz.Extras.Collections.EditableEntry<T> (the ordered-dictionary inspector entry base; no editor here).
namespace Rotorz.Extras.Collections
{
    public abstract class EditableEntry<TDictionary>
    {
    }
}
