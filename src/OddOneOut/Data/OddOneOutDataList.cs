/*
 * Level data asset: an ordered list of levels, each with a name, its text settings file, and the
 * even and odd sprites that its cells look up by name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace OddOneOut.Data
{
    public class OddOneOutDataList : ScriptableObject
    {
        public List<OddOneOutData> OddOneOutList;
    }

    [System.Serializable]
    public class OddOneOutData
    {
        public string Name;
        public TextAsset DataFile;
        public List<Sprite> EvenSprites;
        public List<Sprite> OddSprites;
    }
}
