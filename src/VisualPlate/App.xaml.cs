/*
 * Starts the WPF application by creating a startup UI, optionally hooking global crash handlers,
 * and registering the product and licensing. It then either runs a validation pass or lets the
 * controller start normally and open the main window. The startup UI is held in a field so its
 * reader stays reachable through UIStream. Unhandled exceptions from the dispatcher or the app
 * domain go to one routine that logs, reports through the controller and ends the process.
 */
using IXRARIX.Core.Licensing;
using IXRARIX.Core.Utility;
using IXRARIX.Data.Management;
using IXRARIX.Licensing;
using IXRARIX.UI.Controls;
using IXRARIX.UI.Graphics;
using IXRARIX.UI.Utilities;
using IXRARIX.UI.Validation.Validator;
using IXRARIX.VisualPlate.Data;
using IXRARIX.VisualPlate.Management;
using IXRARIX.VisualPlate.Validation;
using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;

namespace IXRARIX.VisualPlate
{
    public partial class App : Application
    {
        //--------------------------------------------------------------------------
        private StartupUI<Change> StartUp;

        //--------------------------------------------------------------------------
        public BinaryReader UIStream => StartUp.Reader;

        //--------------------------------------------------------------------------
        private void OnStartup(object sender, StartupEventArgs e)
        {
            StartUp = new StartupUI<Change>("VisualPlate");

            if (CrashHandler.HandleCrashes())
            {
                Current.DispatcherUnhandledException += OnDispatcherUnhandledException;
                AppDomain.CurrentDomain.UnhandledException += OnUnhandledExceptionEventHandler;
            }
            // The application keeps running until Shutdown is called, so closing windows such as
            // the startup UI does not end it by itself.
            Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            UIAssignment.SetUI();

            Product.Construct(IXRARIXProduct.VP, "VisualPlate", 7, "7.00.0002", new DateTime(2025, 1, 1), "8447");
            LicensingServices.CommercialStartup(false);

            // Validation mode is chosen from the command-line arguments, and the controller is
            // then started with the validation UI and no arguments.
            if (Process.WantValidationMode(e.Args))
            {
                VP.Controller.SetUI(ValidationUI.Instance);
                VP.Controller.Startup(null);
                ValidationActions.AddCommands();
                Process.RunValidation(Controller<Project, Change>.ProductName, ValidationActions.Open, new string[] { VP.FileExtension });
            }
            else
            {
                VP.Controller.SetUI(StartUp);
                // If the controller asks to exit, the explicit Shutdown is needed because of the
                // shutdown mode, and no main window is ever created.
                if (VP.Controller.Startup(e.Args) == LaunchAction.Exit)
                {
                    Shutdown();
                    return;
                }
                else
                {
                    StartUp.Close();
                    MainWindow Main = new MainWindow();
                    MainWindow = Main;
                    Main.Show();
                    LicensingServices.ShowStartupUI(Main);
                }
            }
        }
        protected override void OnExit(ExitEventArgs e) => LicensingServices.OnExit();

        //--------------------------------------------------------------------------
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) => SendCrashReport(e.Exception);
        /// <summary>
        /// If ExceptionObject is not an Exception, the cast yields null and null is what gets
        /// reported.
        /// </summary>
        private void OnUnhandledExceptionEventHandler(object sender, UnhandledExceptionEventArgs e) => SendCrashReport(e.ExceptionObject as Exception);
        private void SendCrashReport(Exception ex)
        {
            // Unsubscribing first stops a dispatcher exception raised while reporting from
            // re-entering this method.
            Current.DispatcherUnhandledException -= OnDispatcherUnhandledException;
            Log.Error(string.Format("Crash: Graphic view is {0}", BaseGraphics.ActiveViewType));
            VP.Controller.ReportCrash(ex);
            // Ends the process at once with exit code -1 instead of letting the exception
            // continue.
            Environment.Exit(-1);
        }
    }
}
