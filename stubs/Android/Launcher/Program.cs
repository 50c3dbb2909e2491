// Stand-in for the device's launcher: starts the app as Android would, prints the visible page as text and exits.
Android.Host.Start();
System.Console.Write(Android.Host.Screen());
