/*
 * Three button roles; NotDefined is first, so it is the enum's default value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETFXPEL
{
    public enum ButtonTypes {NotDefined, Previous, Next};

}
