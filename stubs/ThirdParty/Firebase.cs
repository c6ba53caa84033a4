// Stand-in for Firebase (Firebase.Common, Firebase.Iid): initialises; the instance token is made once per
// app-data folder and kept there in a file.
using System;
using System.IO;
using Android.Content;
using Android.Runtime;

namespace Firebase
{
	public class FirebaseApp : Java.Lang.Object
	{
		public static FirebaseApp InitializeApp(Context context) => new FirebaseApp();
	}
}

namespace Firebase.Iid
{
	public class FirebaseInstanceId : Java.Lang.Object
	{
		public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();
		public string Token
		{
			get
			{
				var file = Path.Combine(Host.DataDir, "firebase_token");
				if (!File.Exists(file)) File.WriteAllText(file, Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('='));
				return File.ReadAllText(file);
			}
		}
	}
}
