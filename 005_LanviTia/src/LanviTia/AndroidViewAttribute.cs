/*
 * Marker attribute usable only on fields, carrying no data; its presence alone is what it conveys.
 */
using System;

using Android.OS;
using Android.Views;

namespace LanviTia
{
#pragma warning disable CS0414

    [AttributeUsage( AttributeTargets.Field)]
    class AndroidViewAttribute : Attribute
    {
        #region Constructor(s)

        public AndroidViewAttribute()
        {
        }
        #endregion
    }
#pragma warning restore CS0414
}
