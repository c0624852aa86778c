/*
 * Checks the shared MVVM helpers of the infrastructure library. It covers the lookup from a view
 * type to its view model type, the per-property ErrorsContainer and the counts it reports, and the
 * notification and toaster services. The small classes at the end exist only so that the
 * view-model lookup has matching names in the Views and ViewModels namespaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANRITRO.SoftwareDesign.Infrastructure.Enums;
using LANRITRO.SoftwareDesign.Infrastructure.Extensions;
using LANRITRO.SoftwareDesign.Infrastructure.Mvvm;
using LANRITRO.SoftwareDesign.Infrastructure.Services;
using LANRITRO.SoftwareDesign.Infrastructure.Types;
using Xunit;

namespace LANRITRO.Wpf.Tests.IOLink
{
    public class SoftwareDesignInfrastructureTests
    {
        [Fact]
        public void GetViewModelType_FollowsTheViewsName()
        {
            // The lookup goes from the Views namespace to ViewModels and replaces View with
            // ViewModel in the type name.
            Assert.Equal(typeof(ViewModels.SampleViewModel), typeof(Views.SampleView).GetViewModelType());
            // A dialog or window without "View" in its name gets "ViewModel" after it.
            Assert.Equal(typeof(ViewModels.SampleDialogViewModel), typeof(Views.SampleDialog).GetViewModelType());
            Assert.Equal(typeof(ViewModels.SampleWindowViewModel), typeof(Views.SampleWindow).GetViewModelType());
            // With no LonelyViewModel present, the lookup gives null instead of throwing.
            Assert.Null(typeof(Views.LonelyView).GetViewModelType());
        }

        [Fact]
        public void ErrorsContainer_KeepsErrorsByProperty_AndReportsEachChange()
        {
            var changed = new List<string>();
            // The callback gets the name of each property whose errors changed.
            var errors = new ErrorsContainer<string>(changed.Add);

            errors.SetErrors("ValText", new[] { "out of range" });
            errors.SetErrors("Index", new[] { "not a number", "negative" });
            Assert.True(errors.HasErrors);
            // ErrorCount sums over all properties: 1 + 2 = 3.
            Assert.Equal(3, errors.ErrorCount);
            Assert.Equal(new[] { "out of range" }, errors.GetErrors("ValText"));
            // A null property name returns the errors of every property.
            Assert.Equal(3, errors.GetErrors(null).Count());
            Assert.Empty(errors.GetErrors("Name"));

            // No errors for a property that has none changes nothing.
            errors.SetErrors("Name", Array.Empty<string>());
            errors.ClearErrors();
            Assert.False(errors.HasErrors);
            Assert.Equal(0, errors.ErrorCount);
            // ClearErrors reports every property that had errors, once each, in the order they
            // were set.
            Assert.Equal(new[] { "ValText", "Index", "ValText", "Index" }, changed);
        }

        [Fact]
        public void NotificationService_CountsNewNotifications()
        {
            var service = new NotificationService();
            service.Notify("Device", "connected", AlertType.Info);
            service.Notify("Device", "lost", AlertType.Warning);

            // Each Notify adds one to the count of new notifications.
            Assert.Equal(2, service.NewNotifications);
            var lost = service.Notifications.Last();
            Assert.Equal(("lost", AlertType.Warning), (lost.Message, lost.Type));

            service.Remove(lost);
            // Removing an unread notification also takes it off the new count.
            Assert.Equal(1, service.NewNotifications);
            Assert.Single(service.Notifications);
        }

        [Fact]
        public void ToasterService_ShowsOneToastPerKey_UntilEaten()
        {
            var toaster = new ToasterService();
            toaster.ToastSingle("copy", "Copied 1", ToastStyle.Default);
            toaster.Toast("Warning", "low voltage", AlertType.Warning);
            toaster.ToastSingle("copy", "Copied 2", ToastStyle.Default);

            // A second ToastSingle with the same key replaces the first toast and goes to the end,
            // behind the warning.
            Assert.Equal(new[] { "low voltage", "Copied 2" }, toaster.Toasts.Select(t => t.Message));

            toaster.Eat(toaster.Toasts[0]);
            // Eating removes just that toast, and the one left carries the ToastSingle key as its
            // Id.
            Assert.Equal("copy", Assert.Single(toaster.Toasts).Id);
        }
    }
}

namespace LANRITRO.Wpf.Tests.IOLink.Views
{
    /// <summary>
    /// Views only need names here; LonelyView has no partner in ViewModels.
    /// </summary>
    public class SampleView { }

    public class SampleDialog { }

    public class SampleWindow { }

    public class LonelyView { }
}

namespace LANRITRO.Wpf.Tests.IOLink.ViewModels
{
    public class SampleViewModel { }

    public class SampleDialogViewModel { }

    public class SampleWindowViewModel { }
}
