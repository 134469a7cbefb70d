/*
 * Relays a source's PropertyChanged to a handler held only through a WeakReference. The first
 * event that finds the handler collected detaches from the source and drops both references.
 */
using System;
using System.ComponentModel;

namespace TORLAFEN.API.UI.MarginCalculator
{
	public class WeakPropertyChangedHandler<T> where T : class, INotifyPropertyChanged
	{
		WeakReference _Reference;
		T _Source;
		public static WeakPropertyChangedHandler<T> Create(T source, PropertyChangedEventHandler reference)
		{
			return new WeakPropertyChangedHandler<T>(source, reference);
		}
		public WeakPropertyChangedHandler(T source, PropertyChangedEventHandler reference)
		{
			
			_Source = source;
			_Source.PropertyChanged += OnChanged;
			_Reference = new WeakReference(reference);
		}
		public void Disconnect()
		{
			// Repeated calls do nothing once _Source is null.
			if(_Source != null)
			{
				_Source.PropertyChanged -= OnChanged;
				_Source = null;
				_Reference = null;
			}
		}
		void OnChanged(object sender, PropertyChangedEventArgs e)
		{
			if(_Reference != null)
			{
				PropertyChangedEventHandler handler = _Reference.Target as PropertyChangedEventHandler;
				if(handler != null)
					handler(sender, e);
				else
					Disconnect();
			}
		}
	}
}
