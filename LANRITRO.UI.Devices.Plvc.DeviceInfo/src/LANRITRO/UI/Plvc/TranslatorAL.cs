using System.Collections.Generic;

namespace LANRITRO.UI.Plvc
{
    /// <summary>
    /// The items of the device info a user sees from an access level on.
    /// </summary>
    public class TranslatorAL
    {
        public TranslatorAL(int accessLevel, List<DataItemForDisplay> items)
        {
            AccessLevel = accessLevel;
            Items = items;
        }

        public int AccessLevel { get; }

        public List<DataItemForDisplay> Items { get; }
    }

    /// <summary>
    /// One item of the device info: its name, the kind of key, its label and its place in the
    /// list. An item with an empty name closes the list and shows nothing.
    /// </summary>
    public class DataItemForDisplay
    {
        public DataItemForDisplay(string name, string keyType, string text, uint index)
        {
            Name = name;
            KeyType = keyType;
            Text = text;
            Index = index;
        }

        public DataItemForDisplay(string name, int index)
            : this(name, null, null, unchecked((uint)index))
        {
        }

        public string Name { get; }

        public string KeyType { get; }

        public string Text { get; }

        public uint Index { get; }
    }
}
