/*
 * Display modes passed to the native ShowAd call as int values.
 */
namespace Britenia
{
    public enum EAdDisplayMode
    {
        VR,
        Monoscopic
    }
}
