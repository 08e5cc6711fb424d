# pragma warning disable 1591

#pragma warning restore 1591

namespace LorbeTra.Mobile.Droid {
	
	
	/// <summary>Automatically generated wrapper class for accessing resources</summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.0.93")]
	public partial class Resource {
		
		/// <summary>Struct implementing the Android.Resource.Styleable class</summary>
		public partial class Styleable {
			
			private Styleable() {
			}
		}
		
		/// <summary>Struct implementing the Android.Resource.Xml class</summary>
		public class Xml {
			
			public const int file_paths = 2131886080;
			
			public const int image_share_filepaths = 2131886081;
			
			public const int standalone_badge = 2131886082;
			
			public const int standalone_badge_gravity_bottom_end = 2131886083;
			
			public const int standalone_badge_gravity_bottom_start = 2131886084;
			
			public const int standalone_badge_gravity_top_start = 2131886085;
			
			public const int standalone_badge_offset = 2131886086;
			
			public const int xamarin_essentials_fileprovider_file_paths = 2131886087;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
