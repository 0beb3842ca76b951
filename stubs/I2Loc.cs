// Stands in for the I2 Localization plug-in (namespace I2.Loc): the Localize component that sits on
// a Text's object. The project has no language source, so the Text shows the term itself.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public void SetTerm(string primary)
        {
            SetTerm(primary, null);
        }

        /// <summary>Shows the term; the secondary term (the font in the plug-in) has nothing to apply.</summary>
        public void SetTerm(string primary, string secondary)
        {
            GetComponent<Text>().text = primary;
        }
    }
}
