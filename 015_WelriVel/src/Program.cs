using System;
using IWshRuntimeLibrary;
using System.IO.Compression;

namespace WelriVel
{
	/// <summary>
	/// Aplikacija, ki posodobi ETRIMP.
	/// </summary>
	class Program
	{
		/// <summary>
		/// WPF requires a single-threaded apartment on the UI thread, so this attribute must stay.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Nastavimo različico posodobitve, če je bila podana.
			if (args.Length > 0)
				InstallUpdates.NewVersion = args[0];

			// Zaženemo aplikacijo.
			App app = new App();
			app.InitializeComponent();
			// Run blocks until the application shuts down.
			app.Run();
		}
	}
}
