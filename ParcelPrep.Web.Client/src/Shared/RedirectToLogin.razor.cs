/*
 * Sends the user to the login route as soon as the component initializes. The current absolute
 * address goes along as an escaped returnUrl.
 */
using Microsoft.AspNetCore.Components;
using System;

namespace ParcelPrep.Web.Client.Shared;

public class RedirectToLogin : ComponentBase
{
    [Inject]
    private NavigationManager Navigation { get; set; } = null!;

    [Inject]
    private Managers.SessionStorageAccessor _sessionStorageAccessor { get; set; } = null!;

    [Inject]
    private Microsoft.AspNetCore.Authorization.IAuthorizationService _authorizationService { get; set; } = null!;

    [Inject]
    private Managers.IAuthenticationManager _authenticationManager { get; set; } = null!;

    protected override void OnInitialized()
    {
        Navigation.NavigateTo($"authentication/login?returnUrl={Uri.EscapeDataString(Navigation.Uri)}");
    }
}
