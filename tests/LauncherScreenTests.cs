/*
 * Exercises view models and the splash screen without showing any window. It covers category
 * navigation and enabling, the tap that publishes an application launch through the shared
 * LauncherAggregator, and the splash screen's launch request. The splash tests wait on a
 * ManualResetEventSlim for LaunchRequested, with a 30-second limit, so they pass as soon as the
 * event is raised, however Initialize schedules it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Launcher.Core.Events;
using Launcher.Core.Helpers;
using Launcher.Core.ViewModels;
using Norbezo.Models;
using Xunit;

namespace Launcher.Core.Tests
{
    /// <summary>
    /// The launcher screen's jobs that need no WPF: moving between applications, launching one, and
    /// the splash screen handing over to the launcher.
    /// </summary>
    public class LauncherScreenTests
    {
        [Fact]
        public void ApplicationNavigationWrapsAtBothEnds()
        {
            var category = new CategoryViewModel();
            var first = new ApplicationViewModel();
            var second = new ApplicationViewModel();
            var last = new ApplicationViewModel();
            category.Applications.Add(first);
            category.Applications.Add(second);
            category.Applications.Add(last);
            category.CurrentApplication = first;

            // Left from the first application wraps round to the last one, and Right from the last
            // wraps back to the first.
            category.OnApplicationNavigation(EDirection.Left);
            Assert.Same(last, category.CurrentApplication);
            category.OnApplicationNavigation(EDirection.Right);
            Assert.Same(first, category.CurrentApplication);
            category.OnApplicationNavigation(EDirection.Right);
            Assert.Same(second, category.CurrentApplication);
        }

        [Fact]
        public void ACategoryWithoutApplicationsCanBeDisabledAndEnabledAgain()
        {
            var category = new CategoryViewModel();
            // Initialize and the Disable/Enable pair must cope with an empty application list, and
            // no current application gets chosen.
            category.Initialize();

            category.Disable();
            category.Enable();

            Assert.Null(category.CurrentApplication);
        }

        [Fact]
        public void ATapPublishesTheLaunchOnlyForAnEnabledApplicationThatWasNotDragged()
        {
            var launched = new List<ApplicationEventArgs>();
            // LauncherAggregator.Instance is shared by the whole test run, so this subscription
            // outlives the test; the list only records launches published from this point on.
            LauncherAggregator.Instance.GetEvent<ApplicationEvent>().Subscribe(launched.Add);
            var application = new ApplicationViewModel();

            // A new application is not enabled, so tapping it publishes nothing.
            application.GridTouchUpCommand.Execute(null);
            Assert.Empty(launched);

            application.IsEnabled = true;
            // A touch that ends a drag clears IsManipulated without launching, so the next touch
            // counts as a plain tap.
            application.IsManipulated = true;
            application.OnTouchUp();
            Assert.Empty(launched);
            Assert.False(application.IsManipulated);

            application.OnTouchUp();
            // The launch carries the model, the view model as its sender, and Closed set to false.
            var launch = Assert.Single(launched);
            Assert.Same(application.Model, launch.App);
            Assert.Same(application, launch.Sender);
            Assert.False(launch.Closed);
        }

        [Fact]
        public void WithoutAConnectionTheSplashAsksForTheLaunch()
        {
            var splash = new SplashScreenViewModel();
            var launchRequested = new ManualResetEventSlim();
            splash.LaunchRequested += (sender, args) => launchRequested.Set();

            splash.Initialize();

            // Initialize is not assumed to raise the request before it returns, so the test waits
            // up to 30 seconds for it.
            Assert.True(launchRequested.Wait(TimeSpan.FromSeconds(30)));
            // Without a connection the splash keeps its defaults: the welcome text "Launcher" and
            // an empty licence key.
            Assert.False(splash.Connected);
            Assert.Equal("Launcher", splash.WelcomeText);
            Assert.Equal("", splash.LicenseKey);
        }

        [Fact]
        public void AFailureOnTheWayToTheLaunchStillEndsInALaunchRequest()
        {
            var splash = new SplashScreenViewModel();
            var launchRequested = new ManualResetEventSlim();
            int requests = 0;
            splash.LaunchRequested += (sender, args) =>
            {
                // The first request throws, as if the launcher could not be shown; the test only
                // passes if the splash asks a second time.
                if (++requests == 1)
                    throw new InvalidOperationException("The launcher could not be shown.");
                launchRequested.Set();
            };

            splash.Initialize();

            Assert.True(launchRequested.Wait(TimeSpan.FromSeconds(30)));
        }
    }
}
