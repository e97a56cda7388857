// Stand-in for the Android host (Mono.Android): android.view.Menu and MenuItem (IMenu, IMenuItem,
// ISubMenu), MenuInflater and the stand-in menu itself (OptionsMenu, OptionsMenuItem). Menu XML is
// read by the host: MenuInflater.MenuFactory adds a menu resource's items to a menu.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;

namespace Android.Views;

public interface IMenu
{
	IMenuItem Add (string? title);

	IMenuItem Add (int titleRes);

	IMenuItem Add (int groupId, int itemId, int order, string? title);

	IMenuItem Add (int groupId, int itemId, int order, int titleRes);

	ISubMenu AddSubMenu (string? title);

	ISubMenu AddSubMenu (int groupId, int itemId, int order, string? title);

	IMenuItem? FindItem (int id);

	IMenuItem GetItem (int index);

	int Size ();

	void Clear ();

	void RemoveItem (int id);

	void Close ();
}

public interface ISubMenu : IMenu
{
	IMenuItem Item { get; }

	ISubMenu SetHeaderTitle (string? title);
}

public interface IMenuItem
{
	int ItemId { get; }

	int GroupId { get; }

	int Order { get; }

	IMenuItem SetTitle (int title);

	IMenuItem SetTitle (Java.Lang.ICharSequence? title);

	bool IsEnabled { get; }

	IMenuItem SetEnabled (bool enabled);

	bool IsVisible { get; }

	IMenuItem SetVisible (bool visible);

	bool IsCheckable { get; }

	IMenuItem SetCheckable (bool checkable);

	bool IsChecked { get; }

	IMenuItem SetChecked (bool @checked);

	IMenuItem SetIcon (int iconRes);

	IMenuItem SetIcon (Drawable? icon);

	Drawable? Icon { get; }

	View? ActionView { get; }

	IMenuItem SetActionView (View? view);

	IMenuItem SetActionView (int resId);

	void SetShowAsAction ([GeneratedEnum] ShowAsAction actionEnum);

	bool HasSubMenu { get; }

	bool ExpandActionView ();

	bool CollapseActionView ();

	bool IsActionViewExpanded { get; }
}

[Flags]
public enum ShowAsAction
{
	Never = 0,
	IfRoom = 1,
	Always = 2,
	WithText = 4,
	CollapseActionView = 8,
}

/// <summary>Stand-in: the menu of an activity (or a popup), with its items in order.</summary>
public class OptionsMenu : IMenu
{
	readonly List<OptionsMenuItem> items = new List<OptionsMenuItem> ();

	public OptionsMenu (Context context)
	{
		Context = context;
	}

	public Context Context { get; }

	/// <summary>The items in order.</summary>
	public IReadOnlyList<OptionsMenuItem> Items => items.AsReadOnly ();

	/// <summary>Every item, with the items of sub-menus after their parent.</summary>
	public IEnumerable<OptionsMenuItem> AllItems => items.SelectMany (i => new [] { i }.Concat (i.SubMenu is OptionsSubMenu sub ? sub.AllItems : Enumerable.Empty<OptionsMenuItem> ()));

	public IMenuItem Add (string? title) => Add (0, 0, 0, title);

	public IMenuItem Add (int titleRes) => Add (0, 0, 0, titleRes);

	public IMenuItem Add (int groupId, int itemId, int order, int titleRes) => Add (groupId, itemId, order, Context.GetString (titleRes));

	public IMenuItem Add (int groupId, int itemId, int order, string? title)
	{
		var item = new OptionsMenuItem (this, groupId, itemId, order, title);
		var at = items.FindIndex (i => i.Order > order);
		if (at < 0)
			items.Add (item);
		else
			items.Insert (at, item);
		return item;
	}

	public ISubMenu AddSubMenu (string? title) => AddSubMenu (0, 0, 0, title);

	public ISubMenu AddSubMenu (int groupId, int itemId, int order, string? title)
	{
		var item = (OptionsMenuItem) Add (groupId, itemId, order, title);
		var sub = new OptionsSubMenu (Context, item);
		item.SubMenuValue = sub;
		return sub;
	}

	public IMenuItem? FindItem (int id)
	{
		foreach (var item in items) {
			if (item.ItemId == id)
				return item;
			if (item.SubMenu?.FindItem (id) is { } found)
				return found;
		}
		return null;
	}

	public IMenuItem GetItem (int index) => items [index];

	public int Size () => items.Count;

	public void Clear () => items.Clear ();

	public void RemoveItem (int id) => items.RemoveAll (i => i.ItemId == id);

	public void Close ()
	{
	}
}

/// <summary>Stand-in: a sub-menu (its own items, under one item of the parent menu).</summary>
public class OptionsSubMenu : OptionsMenu, ISubMenu
{
	internal OptionsSubMenu (Context context, OptionsMenuItem item) : base (context)
	{
		Item = item;
	}

	public IMenuItem Item { get; }

	public ISubMenu SetHeaderTitle (string? title) => this;
}

/// <summary>Stand-in: one menu item; the host picks it with ActivityThread.SelectMenuItem.</summary>
public class OptionsMenuItem : IMenuItem
{
	readonly OptionsMenu menu;

	internal OptionsMenuItem (OptionsMenu menu, int groupId, int itemId, int order, string? title)
	{
		this.menu = menu;
		GroupId = groupId;
		ItemId = itemId;
		Order = order;
		Title = title;
	}

	public int ItemId { get; }

	public int GroupId { get; }

	public int Order { get; }

	/// <summary>The title as text.</summary>
	public string? Title { get; set; }

	public Java.Lang.ICharSequence? TitleFormatted => Title == null ? null : new Java.Lang.String (Title);

	public bool IsEnabled { get; private set; } = true;

	public bool IsVisible { get; private set; } = true;

	public bool IsCheckable { get; private set; }

	public bool IsChecked { get; private set; }

	/// <summary>The drawable resource given to SetIcon, or 0.</summary>
	public int IconResource { get; private set; }

	public Drawable? Icon { get; private set; }

	public View? ActionView { get; private set; }

	public ShowAsAction ShowAsAction { get; private set; }

	public bool HasSubMenu => SubMenuValue != null;

	public ISubMenu? SubMenu => SubMenuValue;

	internal OptionsSubMenu? SubMenuValue { get; set; }

	public bool IsActionViewExpanded { get; private set; }

	/// <summary>Called when the item is picked, before the activity's OnOptionsItemSelected; true = handled.</summary>
	public event EventHandler<MenuItemClickEventArgs>? Click;

	internal bool RaiseClick ()
	{
		if (Click == null)
			return false;
		var args = new MenuItemClickEventArgs (true, this);
		Click (this, args);
		return args.Handled;
	}

	public IMenuItem SetTitle (int title)
	{
		Title = menu.Context.GetString (title);
		return this;
	}

	public IMenuItem SetTitle (Java.Lang.ICharSequence? title)
	{
		Title = title?.ToString ();
		return this;
	}

	public IMenuItem SetTitle (string? title)
	{
		Title = title;
		return this;
	}

	public IMenuItem SetEnabled (bool enabled)
	{
		IsEnabled = enabled;
		return this;
	}

	public IMenuItem SetVisible (bool visible)
	{
		IsVisible = visible;
		return this;
	}

	public IMenuItem SetCheckable (bool checkable)
	{
		IsCheckable = checkable;
		return this;
	}

	public IMenuItem SetChecked (bool @checked)
	{
		IsChecked = @checked;
		return this;
	}

	public IMenuItem SetIcon (int iconRes)
	{
		IconResource = iconRes;
		return this;
	}

	public IMenuItem SetIcon (Drawable? icon)
	{
		Icon = icon;
		return this;
	}

	public IMenuItem SetActionView (View? view)
	{
		ActionView = view;
		return this;
	}

	public IMenuItem SetActionView (int resId)
	{
		ActionView = LayoutInflater.InflateLayout (menu.Context, resId);
		return this;
	}

	public void SetShowAsAction (ShowAsAction actionEnum) => ShowAsAction = actionEnum;

	public IMenuItem SetShowAsActionFlags (ShowAsAction actionEnum)
	{
		ShowAsAction = actionEnum;
		return this;
	}

	public bool ExpandActionView () => IsActionViewExpanded = ActionView != null;

	public bool CollapseActionView ()
	{
		IsActionViewExpanded = false;
		return true;
	}
}

public class MenuItemClickEventArgs : EventArgs
{
	public MenuItemClickEventArgs (bool handled, IMenuItem item)
	{
		Handled = handled;
		Item = item;
	}

	public bool Handled { get; set; }

	public IMenuItem Item { get; }
}

/// <summary>
/// android.view.MenuInflater: adds a menu resource's items to a menu. The host reads the menu XML:
/// MenuInflater.MenuFactory (context, menuRes, menu) adds the items (ids, titles, icons, visibility,
/// action views). Without a factory the menu stays as it is.
/// </summary>
[Register ("android/view/MenuInflater", DoNotGenerateAcw = true)]
public class MenuInflater : Java.Lang.Object
{
	public MenuInflater (Context context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
	{
		Context = context;
	}

	public Context Context { get; }

	public static Action<Context, int, IMenu>? MenuFactory { get; set; }

	public virtual void Inflate (int menuRes, IMenu? menu)
	{
		if (menu != null)
			MenuFactory?.Invoke (Context, menuRes, menu);
	}
}
