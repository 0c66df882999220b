/*
 * Parses a block of text into name/value pairs, one per line: the name is the first run of
 * non-blank characters and the value is the rest of the line after the blanks that follow it. Load
 * fills the list with a character-by-character state machine. The Read methods then look names up
 * case-insensitively, take the first match, and return the caller's default when the value is
 * absent or doesn't parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelbeTo
{
    class ParametersClass : List<ParametersClass.Parameter>
    {
        /// <summary>
        /// Before a name, inside a name, in the blanks between name and value, inside a value.
        /// </summary>
        enum ReadStateEnum
        {
            WaitForHeader, Header,
            WaitForValue, Value
        }

        public struct Parameter
        {
            public string Name;
            public string Value;
        }


        public void Load(string ParametersStr)
        {
            Clear();
            string Header = "";
            string Value = "";
            ReadStateEnum State = ReadStateEnum.WaitForHeader;

            for (int i = 0; i < ParametersStr.Length ; i++)
            {
                char Ch = ParametersStr[i];
                
                // These checks only switch state; the blocks below then handle the same character
                // in its new state, so the character that ends a wait becomes the first character
                // of the name or value.
                if (State == ReadStateEnum.WaitForHeader)
                {
                    if (!IsWhiteSpace(Ch))
                    {
                        State = ReadStateEnum.Header;
                    }
                }
                else if (State == ReadStateEnum.WaitForValue)
                {
                    // A line that has a name but no value resets here without adding anything.
                    if (IsEndOfTheLine(Ch))
                    {
                        Header = "";
                        State = ReadStateEnum.WaitForHeader;
                    }
                    else if (!IsWhiteSpace(Ch))
                    {
                        State = ReadStateEnum.Value;
                    }
                }

                // For "speed 12.5\n": the letters build Header, the space moves to WaitForValue,
                // '1' starts Value, and '\n' adds {speed, 12.5}.
                if (State == ReadStateEnum.Header)
                {
                    if (!IsWhiteSpace(Ch))
                    {
                        Header += Ch;
                    }
                    else if (IsEndOfTheLine(Ch))
                    {
                        // A name ended by a line break has no value: it is dropped.
                        Header = "";
                        State = ReadStateEnum.WaitForHeader;
                    }
                    else
                    {
                        State = ReadStateEnum.WaitForValue;
                    }
                }

                if (State == ReadStateEnum.Value)
                {
                    // The value keeps inner and trailing spaces and tabs; only a line break ends
                    // it.
                    if (!IsEndOfTheLine(Ch))
                    {
                        Value += Ch;
                    }
                    else
                    {
                        if ((Header.Length > 0) & (Value.Length > 0))
                        {
                            Parameter P;
                            P.Name = Header;
                            P.Value = Value;
                            Add(P);
                        }
                        Header = "";
                        Value = "";
                        State = ReadStateEnum.WaitForHeader;
                    }
                }
            }
            // Text that ends without a line break still yields its last pair here.
            if ((Header.Length > 0)&(Value.Length > 0))
            {
                Parameter P;
                P.Name = Header;
                P.Value = Value;
                Add(P);
            }
        }

        bool IsWhiteSpace(char Chr)
        {
            return (Chr == ' ') | (Chr == '\t') | (Chr == '\r') | (Chr == '\n');
        }
        bool IsEndOfTheLine(char Chr)
        {
            return (Chr == '\r') | (Chr == '\n');
        }

        /// <summary>
        /// Load never stores an empty value, so an empty result here means the name is absent.
        /// </summary>
        public string ReadString(string Name, string Default)
        {
            string ParVal = GetFirst(Name);
            if (ParVal.Length > 0)
            {
                return ParVal;
            }
            return Default;
        }
        public double ReadDouble(string Name, double Default)
        {
            string ParVal = ReadString(Name, "");
            double Value;
            // The en-US culture makes a dot the decimal separator whatever the system locale;
            // NumberStyles.Any also accepts thousands separators, currency signs and surrounding
            // blanks.
            if ((ParVal.Length>0)&&double.TryParse(ParVal, System.Globalization.NumberStyles.Any, new System.Globalization.CultureInfo("en-us"), out Value))
            {
                return Value;
            }
            return Default;
        }
        public bool ReadBool(string Name, bool Default)
        {
            string ParVal = ReadString(Name, "");
            // Only "0" or "1", with surrounding spaces trimmed, are understood; anything else,
            // such as "true", gives the default.
            if (ParVal.Trim(' ') == "0")
            {
                return false;
            }
            if (ParVal.Trim(' ') == "1")
            {
                return true;
            }
            return Default;
        }

        /// <summary>
        /// Returns every value stored under a repeated name, in text order; the list is empty when
        /// nothing matches.
        /// </summary>
        public List<string> ReadAllString(string Name)
        {
            List<string> Strings = new List<string>();
            foreach (Parameter P in this)
            {
                if (string.Compare(Name, P.Name, true) == 0)
                {
                    Strings.Add(P.Value);
                }
            }
            return Strings;
        }

        /// <summary>
        /// Case-insensitive comparison, so "Speed" and "SPEED" find the same entry.
        /// </summary>
        string GetFirst(string Name)
        {
            foreach (Parameter P in this)
            {
                if (string.Compare(Name, P.Name, true) == 0)
                {
                    return P.Value;
                }
            }
            return "";
        }
    }
}
