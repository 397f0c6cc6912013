using System;
using System.Linq;

namespace Snippets
{
    /// <summary>
    /// Decorate your VM's with this custom attribute and it will
    /// Trigger the CDA to create a new snippet for each VM in the project.
    /// Simply type the property name into the VM class and the 
    /// snippet will auto-expand with GARBAGE COLLECTOR WEAK event handler interface
    /// and all other boilerplate code required by a VM object, like dispone and raising
    /// custom events indicating a property has changed. Just Tab through the
    /// autocomplete items to add comments and it's done!
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    class SnippetPropVM:Attribute
    {
        public string propertyName="NAME";//doen't actually do anything, except show up in the CDA designer as a property field
        public string type = "string";//also doen't actually do anything either, except show up in the CDA designer as a property field
        public string comment = ""; //also doen't actually do anything either, except show up in the CDA designer as a property field

        public string GetSnippet()
        {
            return @"		#region $propertyName$ Property

		private $type$ _$propertyName$;
		///<summary>Gets or sets the $propertyName$ VM property. $comment$</summary>
		public $type$ $propertyName$
		{
			get { return _$propertyName$; }
			set
			{
				if (_$propertyName$ != value)
				{
					bool cancel = false;
					$propertyName$NewValueEvaluation(ref cancel, value);
					if (cancel)
						return;
					
					var oldValue = _$propertyName$;
					PropertyChangingArgs<$type$> args = new PropertyChangingArgs<$type$>(oldValue, value);
					_$propertyName$Changing?.Invoke(this, args);
					if (args.Cancel)
						return;

					_$propertyName$ = value;
					if (IsDisposing || IsDisposed)
						return;
					On$propertyName$Changed();
					_$propertyName$Changed?.Invoke(this, new PropertyChangedArgs<$type$>(oldValue, _$propertyName$));
					RaisePropertyChanged(() => $propertyName$);
				}
			}
		}

		private EventHandler<PropertyChangingArgs<$type$>> _$propertyName$Changing;
		/// <summary>Weak event that occurs when the property value is changing.
		/// You don't need to unsubscribe from this event. However, 
		/// you will need a local reference to your local class in your handler code to avoid the Garbage collector claiming your handler. 
		/// If this occurs, your handler won't be called.</summary>
		public event EventHandler<PropertyChangingArgs<$type$>> $propertyName$ChangingWeak
		{
			add
			{
				_$propertyName$Changing += value.MakeWeak(eh => _$propertyName$Changing -= eh);
			}
			remove
			{
				_$propertyName$Changing -= _$propertyName$Changing.Unregister(value);
			}
		}
		
		private EventHandler<PropertyChangedArgs<$type$>> _$propertyName$Changed;
		/// <summary>Weak event that occurs after the property value is changed.
		/// You don't need to unsubscribe from this event. However, 
		/// you will need a local reference to your local class in your handler code to avoid the Garbage collector claiming your handler. 
		/// If this occurs, your handler won't be called.</summary>
		public event EventHandler<PropertyChangedArgs<$type$>> $propertyName$ChangedWeak
		{
			add
			{
				_$propertyName$Changed += value.MakeWeak(eh => _$propertyName$Changed -= eh);
			}
			remove
			{
				_$propertyName$Changed -= _$propertyName$Changed.Unregister(value);
			}
		}
		
		/// <summary>Invoked when the value of the IsBusy changes</summary>
		/// <param name=""cancel"">Set to true to cancel the new value and maintain the old value</param>
		/// <param name=""newValue"">The proposed value for the property</param>
		partial void $propertyName$NewValueEvaluation(ref bool cancel, $type$ newValue);

		/// <summary>Invoked when the value of the $propertyName$ property changes</summary>
		partial void On$propertyName$Changed();
		#endregion
$end$
";

        }
    }
}
