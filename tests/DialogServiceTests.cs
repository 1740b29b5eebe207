/*
 * Checks that Navigate resolves a view model from Autofac with the given named parameter and the
 * screen, and pushes it onto that screen's router. The test class itself serves as the IScreen.
 */
using Autofac;
using Plugin.Sdk.Wpf.Services;
using ReactiveUI;
using Xunit;

namespace Plugin.Sdk.Wpf.Tests;

public class DialogServiceTests : IScreen
{
    public RoutingState Router { get; } = new();

    [Fact]
    public void NavigateResolvesTheViewModelOntoTheScreen()
    {
        var builder = new ContainerBuilder();
        builder.RegisterType<PageViewModel>();
        // The named parameter binds to the constructor's name argument, and the empty process name
        // plays no part because only Navigate is called.
        var viewModel = new DialogService(builder.Build(), "")
            .Navigate<PageViewModel>(this, new NamedParameter("name", "page"));
        Assert.Equal("page", viewModel.UrlPathSegment);
        Assert.Same(this, viewModel.HostScreen);
        Assert.Same(viewModel, Router.GetCurrentViewModel());
    }

    public class PageViewModel(string name, IScreen hostScreen) : ReactiveObject, IRoutableViewModel
    {
        public string UrlPathSegment => name;
        public IScreen HostScreen => hostScreen;
    }
}
