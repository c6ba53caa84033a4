#pragma warning disable 1591

namespace GALVEFEN.MobileFramework.Android {
	
	
	/// <summary>
	///  Fake resource definitions, replace with generated resource.designer.cs after build
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public partial class Animation {
			
			public static int context_in = 2130837504;
			
			public static int context_out = 2130837505;
			
			public static int dialog_in = 2130837506;
			
			public static int dialog_out = 2130837507;
			
			public static int loader_in = 2130837508;
			
			public static int loader_out = 2130837509;
			
			public static int navbar_in = 2130837510;
			
			public static int navbar_out = 2130837511;
			
			public static int navigation_in = 2130837512;
			
			public static int navigation_in_reverse = 2130837513;
			
			public static int navigation_out = 2130837514;
			
			public static int navigation_out_reverse = 2130837515;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public partial class Attribute {
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class String {
			
			public static int library_name = 2130903040;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
