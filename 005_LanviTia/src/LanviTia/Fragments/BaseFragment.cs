/*
 * Empty fragment base that derives from the support library Fragment and adds no members of its
 * own.
 */
using LanviTia.Activities;

namespace LanviTia.Fragments
{
    internal class BaseFragment : Android.Support.V4.App.Fragment
    {
    }
}
