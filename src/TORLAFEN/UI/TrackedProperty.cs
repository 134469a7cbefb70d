/*
 * Observable value holder, plus filters that follow it. TrackedProperty raises OnPropertyChanging
 * with the old and new values before storing and OnPropertyChanged after. It can also fill a
 * default-valued slot lazily from OnPropertyDefault. The filters subscribe to OnPropertyChanged in
 * their constructors, unsubscribe in Dispose, and raise their filter-changed notification when the
 * tracked value changes.
 */
using BRIRETO.Filtering.Filters;

namespace TORLAFEN.UI
{
	public class TrackedProperty<T>
	{
		public delegate T OnPropertyDefaultEvent();
		public delegate void OnPropertyChangingEvent( T oldvalue, T newvalue );
		public delegate void OnPropertyChangedEvent( T value );

		private T _value;

		public event OnPropertyDefaultEvent OnPropertyDefault;
		public event OnPropertyChangedEvent OnPropertyChanged;
		public event OnPropertyChangingEvent OnPropertyChanging;

		public static implicit operator T( TrackedProperty<T> other )
		{
			return other.Value;
		}

		public void Set( T value )
		{
			Set( value, false );
		}
		
		public void Set( T value, bool dontCheckValue )
		{
			// Equal values are ignored unless dontCheckValue forces the notifications.
			if ( dontCheckValue || !Equals( _value, value ) )
			{
				if ( OnPropertyChanging != null )
					OnPropertyChanging( _value, value );

				_value = value;

				if ( OnPropertyChanged != null )
					OnPropertyChanged( Value );
			}
		}

		public T Value
		{
			get
			{
				// While the stored value equals default(T), each read asks OnPropertyDefault and
				// stores the result through Set, which raises the change events.
				if ( Equals( _value, default( T ) ) && OnPropertyDefault != null )
					Set( OnPropertyDefault() );

				return _value;
			}
			set
			{
				Set( value );
			}
		}
	}

	public class TrackedFilter<T> : Filter<T>
	{
		protected TrackedProperty<T> Property;

		public TrackedFilter( TrackedProperty<T> property )
		{
			Property = property;
			Property.OnPropertyChanged += PropertyChanged;
		}

		public override void Dispose()
		{
			Property.OnPropertyChanged -= PropertyChanged;
			base.Dispose();
		}

		public override bool Test( T item )
		{
			// Matches items equal to the current property value; reading Value may trigger the
			// lazy default.
			return Equals( item, Property.Value );
		}

		private void PropertyChanged( T value )
		{
			RaiseFilterChanged();
		}

		public override string ToString()
		{
			return "Selected";
		}
	}

	public abstract class TrackedFilter<T, PropT> : Filter<T>
	{
		private readonly InvokeControl _invoker;
		protected TrackedProperty<PropT> Property;

		protected TrackedFilter( TrackedProperty<PropT> property, InvokeControl invoker )
		{
			_invoker = invoker;
			Property = property;
			// Without an invoker, changes are reported synchronously; with one, the report is
			// queued through BeginInvoke.
			if ( invoker == null )
				Property.OnPropertyChanged += PropertyChanged;
			else
				Property.OnPropertyChanged += DeferredPropertyChanged;
		}

		protected TrackedFilter( TrackedProperty<PropT> property )
			: this( property, null )
		{
		}

		public override void Dispose()
		{
			// Both handlers are removed because either one may be attached; removing one that is
			// not attached has no effect.
			Property.OnPropertyChanged -= PropertyChanged;
			Property.OnPropertyChanged -= DeferredPropertyChanged;
			base.Dispose();
		}

		private void PropertyChanged( PropT value )
		{
			RaiseFilterChanged();
		}

		private void DeferredPropertyChanged( PropT value )
		{
			_invoker.BeginInvoke<SimpleDelegate>( () =>
			{
				// A queued report is dropped if the value has changed again by the time it runs.
				// If A and then B are queued, the A callback sees B and skips, and only B raises.
				if ( Equals( Property.Value, value ) )
					RaiseFilterChanged();
			} );
		}

		public override string ToString()
		{
			return "Selected";
		}
	}
}
