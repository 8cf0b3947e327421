using System;

namespace LorroMex.Game
{
    /// <summary>
    /// A single step. Its prerequisite is an object reference, but comparisons always use ID.
    /// </summary>
    [Serializable]
    public class SequenceEntry
    {
        private string iD;
        private bool isMandatory;
        private SequenceEntry requiredEntry;
        private string text;

        public string ID
        {
            get
            {
                return iD;
            }

            set
            {
                iD = value;
            }
        }

        /// <summary>
        /// Liefert/Setzt die Information, ob es sich um einen Pflichteintrag handelt.
        /// Genau fünf dieser Einträge müssen in einer Schrittfolge enthalten sein.
        /// </summary>
        public bool IsMandatory
        {
            get
            {
                return isMandatory;
            }

            set
            {
                isMandatory = value;
            }
        }

        public SequenceEntry RequiredEntry
        {
            get
            {
                return requiredEntry;
            }

            set
            {
                requiredEntry = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
            }
        }

        /// <summary>
        /// The parameterless constructor is needed for XML deserialization; the generated GUID is
        /// overwritten when an ID is stored.
        /// </summary>
        public SequenceEntry()
        {
            iD = Guid.NewGuid().ToString();
        }

        public SequenceEntry(string iD, bool isMandatory, SequenceEntry requiredEntry, string text)
        {
            this.iD = iD;
            this.isMandatory = isMandatory;
            this.requiredEntry = requiredEntry;
            this.text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
