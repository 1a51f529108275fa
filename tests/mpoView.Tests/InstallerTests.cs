/*
 * Runs the Installer against the registry's class root with fixed name, version and folder
 * parameters, and checks the .mpo association it writes and removes. The expected ProgID joins the
 * name with the part of the version before the comma, and the command and icon paths join the
 * folder with a backslash.
 */
using System.Collections;
using System.Configuration.Install;
using Microsoft.Win32;
using Xunit;

namespace mpoView.Tests
{
	/// <summary>
	/// インストーラによる.mpoの関連付けのテストです（MonoのHKEY_CLASSES_ROOTに書きます）。
	/// </summary>
	public class InstallerTests
	{
		private static Installer Create()
		{
			Installer installer = new Installer();
			installer.Context = new InstallContext();
			installer.Context.Parameters["pn"] = "MuPPon";
			installer.Context.Parameters["pv"] = "1.0,0";
			installer.Context.Parameters["dir"] = "/opt/mpoView";
			return installer;
		}

		private static object Value(string key, string name)
		{
			using (RegistryKey k = Registry.ClassesRoot.OpenSubKey(key))
				return k == null ? null : k.GetValue(name);
		}

		[Fact]
		public void インストールで関連付けアンインストールで消す()
		{
			Assert.Null(Registry.ClassesRoot.OpenSubKey(".mpo"));
			Create().Install(new Hashtable());
			Assert.Equal("MuPPon.1.0", Value(".mpo", ""));
			Assert.Equal("MuPPon", Value(".mpo", "App"));
			Assert.Equal("3D Photo File", Value("MuPPon.1.0", ""));
			Assert.Equal("\"/opt/mpoView\\mpoView.exe\" \"%1\"", Value(@"MuPPon.1.0\shell\open\command", ""));
			Assert.Equal("/opt/mpoView\\mpoView.exe,0", Value(@"MuPPon.1.0\DefaultIcon", ""));

			Create().Uninstall(new Hashtable());
			Assert.Null(Registry.ClassesRoot.OpenSubKey(".mpo"));
			Assert.Null(Registry.ClassesRoot.OpenSubKey("MuPPon.1.0"));
		}

		[Fact]
		public void 他のアプリの関連付けは変えない()
		{
			// An .mpo key already owned by another App value must survive install and uninstall,
			// and no ProgID key may be created.
			using (RegistryKey k = Registry.ClassesRoot.CreateSubKey(".mpo"))
				k.SetValue("App", "Other");
			try {
				Create().Install(new Hashtable());
				Assert.Equal("Other", Value(".mpo", "App"));
				Assert.Null(Registry.ClassesRoot.OpenSubKey("MuPPon.1.0"));
				Create().Uninstall(new Hashtable());
				Assert.Equal("Other", Value(".mpo", "App"));
			}
			finally {
				// Removing the key keeps the other test's starting assumption, that no .mpo key
				// exists, true.
				Registry.ClassesRoot.DeleteSubKeyTree(".mpo");
			}
		}
	}
}
