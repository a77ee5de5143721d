/*
 * Downloads a CSV from the serialized URL once on Start and parses it into a lot-to-access-code
 * dictionary. It then answers whether a given pair matches. The dictionary is replaced only on
 * success. On failure the error is logged, the empty dictionary made in Start stays, and every
 * check returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;

namespace Test
{
    public class WebRequest : MonoBehaviour
    {
        [SerializeField, TextArea]
        private string _url;

        private Dictionary<string, string> _lotsAndAccessCodes;

        public Dictionary<string, string> LotsAndAccessCodes => _lotsAndAccessCodes;

        /// <summary>
        /// Appended directly to _url with no separator handling.
        /// </summary>
        private string _exportCSV = "/export?format=csv";

        private char[] TRIM_CHARS = { '\"' };

        /// <summary>
        /// Splits on commas only outside double-quoted text: the lookahead requires an even number
        /// of quotes up to the end of the line, so in "a","b,c" the comma inside the second field
        /// is kept.
        /// </summary>
        private const string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
        /// <summary>
        /// Accepts CRLF, LFCR, LF or CR line endings.
        /// </summary>
        private const string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";

        private void Start()
        {
            // StartCoroutine runs GetText up to its first yield before returning, so the empty
            // dictionary below is set after the request is sent and is later replaced by the
            // parsed one.
            StartCoroutine(GetText(_url));
            _lotsAndAccessCodes = new Dictionary<string, string>();
        }

        IEnumerator GetText(string url)
        {
            using (UnityWebRequest www = UnityWebRequest.Get(url+_exportCSV))
            {
                yield return www.SendWebRequest();

                if (www.result != UnityWebRequest.Result.Success)
                {
                    Debug.Log(www.error);
                }
                else
                {
                    var data = www.downloadHandler.text;

                    _lotsAndAccessCodes = ReadData(data);

                    foreach (var item in ReadData(data))
                    {
                        Debug.Log(item);
                    }
                }
            }
        }

        public Dictionary<string, string> ReadData(string data)
        {
            var lotsAndAccessCodes = new Dictionary<string, string>();
            var lines = Regex.Split(data, LINE_SPLIT_RE);

            // An empty or header-only text yields an empty dictionary.
            if (lines.Length <= 1)
            {
                return lotsAndAccessCodes;
            }

            // Starts at 1 to skip the header row.
            for (var i = 1; i < lines.Length; i++)
            {
                var values = Regex.Split(lines[i], SPLIT_RE);

                // Rows without a second column, such as the empty line left after a final newline,
                // are skipped.
                if (values.Length < 2)
                {
                    continue;
                }

                // Only surrounding quotes are trimmed, not spaces, so " A1" and "A1" are different
                // keys.
                var lot = values[0].Trim(TRIM_CHARS);
                var accessCode = values[1].Trim(TRIM_CHARS);

                // A later row with the same lot overwrites the earlier one.
                lotsAndAccessCodes[lot] = accessCode;
            }
            return lotsAndAccessCodes;
        }

        public bool DataVerificationLotsAndAccessCodes(string key, string value)
        {
            // Example with {"A1":"123"}: ("A1","123") passes both checks and returns true;
            // ("A1","999") fails ContainsValue and returns false; a null key returns false before
            // any lookup.
            if (key == null || !_lotsAndAccessCodes.ContainsKey(key) || !_lotsAndAccessCodes.ContainsValue(value))
            {
                return false;
            }

            if (_lotsAndAccessCodes[key] == value)
            {
                return true;
            }
            return false;
        }
    }
}
