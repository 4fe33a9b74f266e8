/*
 * Asset made from the Master Chief menu that holds tutorial texts keyed by LevelTutorial and push
 * texts keyed by PushType. Each set of texts lives in a nested serializable ordered dictionary,
 * and an EditableEntry subclass is tied to each dictionary by attribute.
 */
using System.Collections.Generic;
using MasterChief;
using Rotorz.Extras.Collections;
using UnityEngine;

[CreateAssetMenu(fileName = "Text Collection", menuName = "Master Chief/Text Collection", order = 5)]
public class TextCollection : ScriptableObject
{
        public TextTutorialDictionary textTutorialDictionary;
        public TextPushDictionary textPushDictionary;

        public sealed class TextTutorialDictionaryEditable : EditableEntry<TextTutorialDictionary> {}
        [System.Serializable]
        [EditableEntry(typeof(TextTutorialDictionaryEditable))]
        public sealed class TextTutorialDictionary : OrderedDictionary<LevelTutorial, string> { }
        
        public sealed class TextPushDictionaryEditable : EditableEntry<TextPushDictionary> {}
        [System.Serializable]
        [EditableEntry(typeof(TextPushDictionaryEditable))]
        public sealed class TextPushDictionary : OrderedDictionary<PushType, string> { }
}
