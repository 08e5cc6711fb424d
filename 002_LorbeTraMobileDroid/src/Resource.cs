/*
 * Nested Style resource class refreshes Android resource ID values when first accessed.
 */
namespace LorbeTra.Mobile.Droid {
	public partial class Resource {
		
		public partial class Style {
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// Private constructor prevents creating instances.
			/// </summary>
			private Style() {
			}
		}
	}
}
