// Stand-in for the Unity engine: form fields of a POST request.
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value, Encoding e)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        internal HttpContent GetContent()
        {
            return new FormUrlEncodedContent(fields);
        }
    }
}
