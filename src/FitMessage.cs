/*
 * Holds the layout parsed from FIT definition messages. Each three-byte field definition becomes a
 * FitField or a FitDeveloperField, and a FitMessage collects them in order with its local type and
 * global message number, so later data messages can be decoded field by field.
 */
using System.Collections.Generic;

namespace MorePower
{
    /// <summary>
    /// A standard field definition, read from three bytes in order: field number, size in bytes,
    /// base type. The constructor needs an array of at least three bytes.
    /// </summary>
    class FitField
    {
        public FitField(byte[] field)
        {
            DefNo = field[0];
            Size = field[1];
            BaseType = field[2];
        }

        public byte DefNo
        {
            get;
            private set;
        }

        public byte Size
        {
            get;
            private set;
        }

        public byte BaseType
        {
            get;
            private set;
        }

        /// <summary>
        /// Keeps only the low five bits of the base type byte, so 0x84 gives 4.
        /// </summary>
        public byte BaseTypeNo
        {
            get
            {
                return (byte)(BaseType & 0x1F);
            }
        }
    }


    /// <summary>
    /// A developer field definition uses the same three-byte shape; the data index byte is kept as
    /// read.
    /// </summary>
    class FitDeveloperField
    {
        public FitDeveloperField(byte[] field)
        {
            FieldNo = field[0];
            Size = field[1];
            DataIndex = field[2];
        }

        public byte FieldNo
        {
            get;
            private set;
        }

        public byte Size
        {
            get;
            private set;
        }

        public byte DataIndex
        {
            get;
            private set;
        }
    }

    class FitMessage
    {
        private byte localMsgType;
        private List<FitField> fields = new List<FitField>();
        private List<FitDeveloperField> developerFields = new List<FitDeveloperField>();

        public FitMessage(byte localMsgType)
        {
            this.localMsgType = localMsgType;
            // Decoding loops run on these counts, not on the list sizes, so callers must set them
            // to match what they add; GetField and GetDeveloperField throw if an index passes the
            // entries added.
            NumFields = 0;
            NumDeveloperFields = 0;
        }

        public byte Arch
        {
            get;
            set;
        }

        public ushort GlobalMsgNo
        {
            get;
            set;
        }

        public byte NumFields
        {
            get;
            set;
        }

        public byte NumDeveloperFields
        {
            get;
            set;
        }

        public byte LocalMsgType
        {
            get
            {
                return localMsgType;
            }
        }

        public void AddField(byte[] field)
        {
            fields.Add(new FitField(field));
        }

        public FitField GetField(byte i)
        {
            return fields[i];
        }

        public void AddDeveloperField(byte[] field)
        {
            developerFields.Add(new FitDeveloperField(field));
        }

        public FitDeveloperField GetDeveloperField(byte i)
        {
            return developerFields[i];
        }
    }
}
