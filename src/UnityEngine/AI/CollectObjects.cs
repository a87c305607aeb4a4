/*
 * Names three collection modes, All, Volume and Children, with the fixed values 0 to 2.
 */
namespace UnityEngine.AI
{
    public enum CollectObjects
    {
        All = 0,
        Volume = 1,
        Children = 2,
    }
}
