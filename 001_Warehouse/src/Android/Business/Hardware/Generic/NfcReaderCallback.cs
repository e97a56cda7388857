/*
 * Raises CardRecognized for each NFC tag discovered, passing the tag ID formatted by Str.ToString
 * with "X2" so subscribers get a string rather than an NFC type.
 */
using Android.Nfc;
using Java.Lang;
using Warehouse.Business.Devices;
using Warehouse.Data;

namespace Android.Business.Hardware.Generic
{
	public class NfcReaderCallback : Object, NfcAdapter.IReaderCallback
	{
		#region events
		private System.EventHandler<CardReadArgs> cardRecognized;

		public event System.EventHandler<CardReadArgs> CardRecognized
		{
			add
			{
				System.EventHandler<CardReadArgs> handler = cardRecognized;
				System.EventHandler<CardReadArgs> assumed;

				do
				{
					assumed = handler;

					System.EventHandler<CardReadArgs> temp = (System.EventHandler<CardReadArgs>)System.Delegate.Combine(assumed, value);
					// The combined delegate is stored only if the field still holds the value
					// read; if another thread changed it, the newer value comes back and the
					// combine repeats.
					handler = System.Threading.Interlocked.CompareExchange(ref cardRecognized, temp, assumed);
				}
				while (handler != assumed);
			}
			remove
			{
				System.EventHandler<CardReadArgs> handler = cardRecognized;
				System.EventHandler<CardReadArgs> assumed;

				do
				{
					assumed = handler;

					System.EventHandler<CardReadArgs> temp = (System.EventHandler<CardReadArgs>)System.Delegate.Remove(assumed, value);
					handler = System.Threading.Interlocked.CompareExchange(ref cardRecognized, temp, assumed);
				}
				while (handler != assumed);
			}
		}
		#endregion

		public void OnTagDiscovered(Tag tag)
		{
			// A tag found with no subscribers is ignored.
			cardRecognized?.Invoke(this, new CardReadArgs(Str.ToString(tag.GetId(), "X2", false)));
		}
	}
}
