// Stand-in for Unity's PlayerPrefs: Unity isn't rebuilt here. The host sets them; they are kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> mPrefs = new Dictionary<string, string>();

        public static int GetInt(string aKey, int aDefault)
        {
            string s;
            int i;
            return mPrefs.TryGetValue(aKey, out s) && int.TryParse(s, out i) ? i : aDefault;
        }

        public static string GetString(string aKey, string aDefault)
        {
            string s;
            return mPrefs.TryGetValue(aKey, out s) ? s : aDefault;
        }

        public static void SetString(string aKey, string aValue)
        {
            mPrefs[aKey] = aValue;
        }
    }
}
