using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using FenviDor.GraphicsDesigner.Presentation.Media;


namespace MirrorText
{
    /// <summary>
    /// Assigns each mirror text its own substitute character. Substitute characters
    /// are numbered consecutively starting at 1, and the same text always gets the
    /// same character.
    /// </summary>
    class MirrorCharMap
    {
        // Maps each mirror text to its substitute character
        private readonly Dictionary<string, char> charMap;

        // Next substitute character to hand out
        private ushort nextChar;


        /// <summary>
        /// Determines whether the specified text contains mirror texts.
        /// </summary>
        /// <param name="a">the string to be tested</param>
        /// <returns>true, if the specified string contains mirror texts,
        /// otherwise false</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool HasMirrorText(string a)
        {
            // The test itself is done by TextHelper; this map only numbers what it finds.
            return ContainsMirrorTexts(a);
        }


        /// <summary>
        /// If the string contains mirror texts, replace it with its substitute
        /// character, otherwise, return the same string unchanged.
        /// </summary>
        /// <param name="a">String to be tested and if necessary translated.</param>
        /// <returns>The substitute character as a string, or the
        /// original string unchanged.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string MirrorText(string a)
        {
            if (HasMirrorText(a))
            {
                // Only texts that contain mirror texts use up a substitute character; other
                // strings pass through unchanged.
                return GetOrAssignMirror(a).ToString();
            }

            return a;
        }


        /// <summary>
        /// Returns the substitute character of the given text, assigning the next free
        /// one if the text has none yet. If no free character is left, an exception is raised.
        /// </summary>
        /// <param name="a">The text to be translated</param>
        /// <returns>The substitute character</returns>
        /// <exception cref="InvalidOperationException">the recoder reached max value.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public char GetOrAssignMirror(string a)
        {
            // Repeat lookups return the character stored the first time, so one text keeps one
            // character for the life of the map.
            if (charMap.ContainsKey(a))
            {
                return charMap[a];
            }

            // Value 65535 is never handed out, so at most 65534 distinct texts (1 through 65534)
            // can be mapped.
            if (nextChar == ushort.MaxValue)
            {
                throw new InvalidOperationException("the recoder reached max value.");
            }

            var character = (char) nextChar;
            charMap.Add(a, character);
            // Incremented only after a successful Add, so an exception from Add leaves the counter
            // unchanged.
            ++nextChar;
            return character;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public MirrorCharMap()
        {
            charMap = new Dictionary<string, char>();
            // Starting at 1 keeps character 0 out of use, so no substitute is the null character.
            nextChar = 1;
        }


        #region Helpers


        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool ContainsMirrorTexts(object a)
        {
            // The cast throws InvalidCastException for a non-string argument.
            return TextHelper.ContainsMirrorTexts((string) a);
        }


        #endregion
    }
}
