/*
 * Checks a lot and access code pair against WebRequest as each input field reports its text. Each
 * handler stores its own value and tests it together with whatever the other field last held. The
 * lot handler logs the result, and the code handler shows it as text.
 */
using TMPro;
using UnityEngine;

namespace Test
{
    public class LoginPanel : MonoBehaviour
    {
        [SerializeField]
        private WebRequest _webRequest;
        private string _inputlot;
        private string _inputAccessCode;
        [SerializeField]
        private TextMeshProUGUI _rezult;

        public void ReadInputLot(string inputlot)
        {
            _inputlot = inputlot;
            Debug.Log(_webRequest.DataVerificationLotsAndAccessCodes(_inputlot, _inputAccessCode));
        }
        public void ReadInputAccessCode(string inputAccessCode)
        {
            _inputAccessCode = inputAccessCode;
            // bool.ToString gives "True" or "False"; a pair counts only when the lot maps to
            // exactly this code.
            _rezult.text = _webRequest.DataVerificationLotsAndAccessCodes(_inputlot, _inputAccessCode).ToString(); ;
        }
    }
}
