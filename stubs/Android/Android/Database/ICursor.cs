// Stand-in for the Android host (Mono.Android): android.database.Cursor, rows of a query result, and
// MatrixCursor, a cursor over rows held in memory (what the stand-in ContentResolver answers).
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Runtime;

namespace Android.Database;

public interface ICursor : IJavaObject
{
	int Count { get; }
	bool MoveToFirst ();
	int GetColumnIndex (string? columnName);
	string? GetString (int columnIndex);
	void Close ();
}

[Register ("android/database/MatrixCursor", DoNotGenerateAcw = true)]
public class MatrixCursor : Java.Lang.Object, ICursor
{
	readonly string[] columns;
	readonly List<object?[]> rows = new List<object?[]> ();

	public MatrixCursor (string[] columnNames)
	{
		columns = columnNames;
	}

	public void AddRow (object?[] columnValues)
	{
		if (columnValues.Length != columns.Length)
			throw new Java.Lang.IllegalArgumentException ("columnNames.length = " + columns.Length + ", columnValues.length = " + columnValues.Length);
		rows.Add ((object?[]) columnValues.Clone ());
	}

	public int Count => rows.Count;

	int position = -1;

	public bool MoveToFirst ()
	{
		position = rows.Count == 0 ? -1 : 0;
		return rows.Count > 0;
	}

	public int GetColumnIndex (string? columnName) => Array.IndexOf (columns, columnName);

	object? Value (int columnIndex)
	{
		if (position < 0 || position >= rows.Count)
			throw new CursorIndexOutOfBoundsException ("Index " + position + " requested, with a size of " + rows.Count);
		// A bad column index throws IndexOutOfRangeException here; Android throws
		// CursorIndexOutOfBoundsException.
		return rows [position] [columnIndex];
	}

	public string? GetString (int columnIndex) => Value (columnIndex) is object value ? Convert.ToString (value, CultureInfo.InvariantCulture) : null;

	public void Close ()
	{
	}
}

public class CursorIndexOutOfBoundsException : Java.Lang.RuntimeException
{
	public CursorIndexOutOfBoundsException (string? message) : base (message)
	{
	}
}
