/*
 * Delegate shape for handlers of action bar drawer changes, taking sender and
 * ActionBarDrawerEventArgs.
 */
namespace LanviTia.Controls {
    internal delegate void ActionBarDrawerChangedEventHandler(object s, ActionBarDrawerEventArgs e);
}
