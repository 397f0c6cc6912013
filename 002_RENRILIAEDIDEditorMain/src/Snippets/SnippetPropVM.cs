using System;

namespace Snippets
{
   /// <summary>
   /// This should be on the class for which the build of snippets templates should be constructed.
   /// It has two purposes which might help if there are updates later to the snippets.
   /// 
   /// The first is to provide the location of the target file so that when an update
   /// is performed, there is no need to tediously find the file and replace all
   /// of the snippets
   /// 
   /// The second provides a location within the file for where to insert the snippets,
   /// this way the snippets will be placed after this comment.  This means that if new
   /// variables are added, easy to find where to index the variables via #region and #endregion
   /// comments.
   /// </summary>
   [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
   sealed class SnippetPropVM : Attribute
   {
       public string GetSnippet()
       {
           return
@"        private $type$ _$propertyName$;
        ///<summary>Gets or sets the $propertyName$ VM property. $comment$</summary>
        public $type$ $propertyName$
        {
        	get { return _$propertyName$; }
        	set
        	{ 
        		if (_$propertyName$ != value)
        		{
        			_$propertyName$ = value;
                    if (IsDisposing || IsDisposed)
                        return;
                    On$propertyName$Changed();
        			RaisePropertyChanged(() => $propertyName$);
        		}
        	}
        }

        /// <summary>Invoked when the value of the $propertyName$ changes</summary>
        partial void On$propertyName$Changed();
$end$
";
       }

       public string type = "string";
       public string propertyName = "NAME";
       public string testedClass = "testedClass";
       public string comment = "";
   }
}
