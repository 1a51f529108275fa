/*
 * Runs mpoView.Installer from the command line: name=value arguments become context parameters,
 * and "/u" selects Uninstall instead of Install, each given an empty state Hashtable.
 */
using System;
using System.Collections;
using System.Configuration.Install;

namespace InstallerHost
{
	/// <summary>
	/// インストーラのホスト（InstallUtilやセットアップ）の代わりにmpoView.Installerを呼ぶ例です。
	/// 使い方: InstallerHost.exe [/u] pn=製品名 pv=版 dir=インストール先
	/// </summary>
	static class Program
	{
		static void Main(string[] args)
		{
			mpoView.Installer installer = new mpoView.Installer();
			installer.Context = new InstallContext();
			bool isUninstall = false;
			foreach (string arg in args) {
				// Only the first '=' splits, so "dir=a=b" sets dir to "a=b"; arguments without '='
				// matter only when exactly "/u".
				int eq = arg.IndexOf('=');
				if (eq < 0)
					isUninstall |= arg == "/u";
				else
					installer.Context.Parameters[arg.Substring(0, eq)] = arg.Substring(eq + 1);
			}

			if (isUninstall)
				installer.Uninstall(new Hashtable());
			else
				installer.Install(new Hashtable());
		}
	}
}
