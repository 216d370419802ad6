// Stand-in for the WiX Burn engine's start and its managed host (see Engine.cs): reads Burn's
// switches, loads the bootstrapper application in its own AppDomain through BootstrapperCore's
// BootstrapperApplicationFactory, as Burn's managed host does, and runs it until it quits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BurnHost
{
    /// <summary>
    /// Turns the switches after the bundle file into a launch action, a display, an optional log
    /// path and, for anything else, quoted arguments for the application. It then builds an Engine
    /// over the bundle and has BootstrapperApplicationFactory, in a separate domain, create the
    /// application from a Command set by reflection. It calls OnStartup, waits in WaitForQuit and
    /// calls OnShutdown, in that order. Main ends the process with the exit code, and the tests
    /// call Run and CreateApplicationDomain on their own thread.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: BurnHost.exe <bundle file> [switches]");
                return 1;
            }

            LaunchAction action = LaunchAction.Install;
            Display display = Display.Full;
            string logFile = null;
            List<string> applicationArgs = new List<string>();
            for (int i = 1; i < args.Length; i++)
            {
                string name = (args[i].Length > 1 && (args[i][0] == '/' || args[i][0] == '-')) ? args[i].Substring(1).ToLowerInvariant() : "";
                switch (name)
                {
                    case "?": case "h": case "help":
                        action = LaunchAction.Help;
                        break;
                    case "q": case "quiet": case "s": case "silent":
                        display = Display.None;
                        break;
                    case "passive":
                        display = Display.Passive;
                        break;
                    case "uninstall":
                        action = LaunchAction.Uninstall;
                        break;
                    case "repair":
                        action = LaunchAction.Repair;
                        break;
                    case "modify":
                        action = LaunchAction.Modify;
                        break;
                    case "layout":
                        action = LaunchAction.Layout;
                        break;
                    case "l": case "log":
                        if (++i < args.Length)
                        {
                            logFile = args[i];
                        }
                        break;
                    default:
                        applicationArgs.Add(args[i]);
                        break;
                }
            }

            Engine engine = new Engine(new Bundle(args[0]), logFile);
            int exitCode = Run(engine, CreateApplicationDomain(), action, display, applicationArgs);
            Console.WriteLine("Exit code: {0}", exitCode);
            Console.WriteLine("Log file: {0}", engine.LogFile);
            // Ends the threads that the application may have left running.
            Environment.Exit(exitCode);
            return exitCode;
        }

        /// <summary>
        /// The application's own AppDomain, whose configuration file is its BootstrapperCore.config.
        /// </summary>
        public static AppDomain CreateApplicationDomain()
        {
            string applicationFolder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = applicationFolder;
            setup.ConfigurationFile = Path.Combine(applicationFolder, "BootstrapperCore.config");
            AppDomain domain = AppDomain.CreateDomain("BootstrapperApplication", null, setup);
            domain.DoCallBack(KeepRemoteObjectsAlive);
            return domain;
        }

        public static int Run(Engine engine, AppDomain domain, LaunchAction action, Display display, List<string> applicationArgs)
        {
            BootstrapperApplicationFactory factory = (BootstrapperApplicationFactory)domain.CreateInstanceAndUnwrap(
                typeof(BootstrapperApplicationFactory).Assembly.FullName, typeof(BootstrapperApplicationFactory).FullName);
            Command command = CreateCommand(action, display, String.Join(" ", applicationArgs.ConvertAll(Quote)));
            IBootstrapperApplication application = factory.Create(engine, ref command);
            engine.Application = application;

            application.OnStartup();
            int exitCode = engine.WaitForQuit();
            application.OnShutdown();
            return exitCode;
        }

        /// <summary>
        /// Remote objects of the application's domain (the application itself) live as long as
        /// the run, however long the user takes.
        /// </summary>
        private static void KeepRemoteObjectsAlive()
        {
            LifetimeServices.LeaseTime = TimeSpan.Zero;
        }

        /// <summary>Only the native engine fills Command, so its private fields are set here.</summary>
        private static Command CreateCommand(LaunchAction action, Display display, string commandLine)
        {
            object command = new Command();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(Command).GetField("action", flags).SetValue(command, action);
            typeof(Command).GetField("display", flags).SetValue(command, display);
            typeof(Command).GetField("wzCommandLine", flags).SetValue(command, commandLine);
            return (Command)command;
        }

        private static string Quote(string arg)
        {
            return (arg.Length == 0 || arg.IndexOfAny(new char[] { ' ', '\t', '"' }) >= 0) ? "\"" + arg.Replace("\"", "\\\"") + "\"" : arg;
        }
    }
}
