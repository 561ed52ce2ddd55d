// Stand-in for devtodev's CustomEventParams: the named values sent with a custom event.
using System.Collections.Generic;
using System.Linq;

namespace DevToDev
{
    public class CustomEventParams
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void AddParam(string key, string value) { values[key] = value; }
        public void AddParam(string key, int value) { values[key] = value; }

        public override string ToString()
        {
            return string.Join(", ", values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
