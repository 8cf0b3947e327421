/*
 * A serializable step of a sequence, holding an id, a mandatory flag, a reference to another entry
 * and the step text, each behind a plain get/set property. The parameterless constructor gives the
 * entry a new GUID string as id, while the four-argument constructor takes every value as given.
 * ToString returns Text.
 */
using System;

namespace LorroMex.Game
{
    [Serializable]
    public class SequenceEntry
    {
        private string id;
        private bool isMandatory;
        private SequenceEntry requiredEntry;
        private string text;

        public string ID
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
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

        public SequenceEntry()
        {
            // A new GUID per call, so entries built this way get distinct ids unless ID is set
            // afterwards.
            id = Guid.NewGuid().ToString();
        }

        public SequenceEntry(string id, bool isMandatory, SequenceEntry requiredEntry, string text)
        {
            this.id = id;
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
