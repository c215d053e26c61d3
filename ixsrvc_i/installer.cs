/*
 * Registers a Windows service named ixsrvc_i that starts automatically and runs as LocalSystem,
 * for installation tooling that finds this class through RunInstaller.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

[RunInstaller(true)] public class installer : Installer {
  /// <summary>
  /// The account is set on the process installer and the name and start mode on the service
  /// installer, before both join Installers.
  /// </summary>
  private ServiceInstaller service;private ServiceProcessInstaller process;public
  installer() {process=new ServiceProcessInstaller();service=new ServiceInstaller
  ();process.Account=ServiceAccount.LocalSystem;service.StartType=ServiceStartMode
  .Automatic;service.ServiceName="ixsrvc_i";Installers.Add(service);Installers.Add
  (process);}}
