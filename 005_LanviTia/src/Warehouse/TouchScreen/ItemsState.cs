/*
 * Names the modes of the touch-screen items view: None, adding or editing, removing, moving,
 * resizing, changing images or color, and editing, with implicit values from 0 to 7.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Warehouse.Data;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using System.Timers;
using Warehouse.Business;

namespace Warehouse.TouchScreen
{
    internal enum ItemsState
    {
        None,
        AddingEditing,
        Removing,
        Moving,
        Resizing,
        ChangingImages,
        ChangingColor,
        Editing
    }
}
