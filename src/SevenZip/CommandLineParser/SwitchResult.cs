/*
 * Holds the outcome of one parsed command-line switch: whether it appeared, a minus flag, trailing
 * strings and a character index.
 */
using System.Collections;

namespace SevenZip.CommandLineParser
{
    public class SwitchResult
    {
        public bool ThereIs;
        public bool WithMinus;
        public ArrayList PostStrings = new ArrayList();
        public int PostCharIndex;
        public SwitchResult()
        {
            ThereIs = false;
        }
    }
};
