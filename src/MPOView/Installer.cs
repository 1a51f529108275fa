/*
 * Runs as an installer component during setup. On install it registers the .mpo extension to open
 * mpoView.exe in the install folder. On uninstall it removes that registration and deletes the
 * current user's settings key. Both paths read the product name from the "pn" parameter and the
 * version from "pv", and install also reads "dir", so setup must pass these values or the string
 * calls on a null value throw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;

namespace mpoView {
/// <summary>
/// アプリケーションインストーラ。
/// </summary>
[RunInstaller(true)]
public class Installer : System.Configuration.Install.Installer {
    private static readonly string EXE = "mpoView.exe";

    /// <summary>デザイナで使用するコンテナ</summary>
    private System.ComponentModel.IContainer components;
    
    /// <summary>
    /// インストール作業用コンストラクタ。
    /// </summary>
    public Installer() {
        // このメソッド呼び出しは、デザイナで必要です。
        InitializeComponent();
    }
    /// <summary>
    /// インストール時の処理です。ファイルの関連付けをして終了します。
    /// </summary>
    /// <param name="mySavedState"></param>
    public override void Install(System.Collections.IDictionary mySavedState) {
        // The base step runs first, so the association is written only after the standard install
        // work has succeeded.
        base.Install(mySavedState);
        String ext = ".mpo";
        String name = Context.Parameters["pn"];
        String version = Context.Parameters["pv"];

        // Only the text before the first comma of the version is used, so "1,2,0" gives "1".
        utilForm.associateFileExtension(ext,name,version.Split(',')[0],"3D Photo File",getExePath());
    }
    /// <summary>
    /// アンインストール時の処理です。ファイルの関連付けを削除し終了します。
    /// </summary>
    /// <param name="savedState"></param>
    public override void Uninstall(System.Collections.IDictionary savedState) {
        base.Uninstall(savedState);
        String ext = ".mpo";
        String name = Context.Parameters["pn"];
        String version = Context.Parameters["pv"];

        utilForm.unassociateFileExtension(ext, name, version.Split(',')[0]);
        // Passing false means no exception is raised if the key was never created.
        Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(FormPhotoView.REGKEY, false);
    }
    /// <summary>
    /// 実行ファイル（mpoView.exe）のフルパスを取得します。
    /// </summary>
    /// <returns>実行ファイル（mpoView.exe）のフルパス</returns>
    private String getExePath() {
        String path = Context.Parameters["dir"];
        // TrimEnd strips every trailing backslash, so "C:\App\" and "C:\App\\" both give
        // "C:\App\mpoView.exe".
        if (path.EndsWith("\\")) {
            path = path.TrimEnd('\\');
        }
        return path + "\\" + EXE;
    }
    /// <summary>
    /// 使用中のリソースをすべてクリーンアップします。
    /// </summary>
    /// <param name="disposing">マネージ リソースが破棄される場合 true</param>
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// デザイナ サポートに必要なメソッドです。
    /// </summary>
    private void InitializeComponent() {
        components = new System.ComponentModel.Container();
    }
}
}
