/*
 * Names the modes for touch-screen locations: Default, then selling, reserving and requesting,
 * then adding, removing, rotating, moving, resizing and editing; values are implicit, running from
 * 0 for Default to 9.
 */
using Warehouse.Data;
using Warehouse.Business;
using Android.Content;
using Warehouse.Presentation;
using Android.App;
using System.Timers;
using Android.Net;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using Android.Runtime;
using System.Net.NetworkInformation;
using Android.Support.V7.Widget;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace Warehouse.TouchScreen
{
// State of the locations controller
    
    internal enum LocationsState
    {
        Default,
        Selling,
        Reserving,
        Requesting,
        Adding,
        Removing,
        Rotating,
        Moving,
        Resizing,
        Editing
    }
}
