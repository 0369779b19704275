/*
 * Administrator-only page that takes an integer bin-map group id from its route, ties a publish
 * model to that id and loads the group's bin maps through BinMapClient when it starts.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared.Constants.Role;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Client.Managers;

namespace ParcelPrep.Web.Client.Pages.BinMap;

[Authorize(Roles = RoleConstants.AdministratorRole)]
[Route("/binmaps/management/{Id:int}")]
public partial class BinMapsManagement : ComponentBase
{
    /// <summary>
    /// Bound from the {Id:int} route segment, so a URL with a non-integer segment does not match
    /// this page.
    /// </summary>
    [Parameter]
    public int Id { get; set; }
    [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
    [Inject] private IAuthorizationService _authorizationService { get; set; }
    [Inject]
    private BinMapClient _binmapClient { get; set; }
    [Inject]
    private IAuthenticationManager _authenticationManager { get; set; }
    private List<BinMapVM> binMaps;
    /// <summary>
    /// StartDate is midnight UTC of the next day; a page opened at 23:30 UTC on one day gets 00:00
    /// of the following UTC day.
    /// </summary>
    private ActiveGroupPublishVM editContext = new ActiveGroupPublishVM() { StartDate = DateTime.UtcNow.Date.AddDays(1) };
    private BinGroupSearch bgs = new BinGroupSearch();
    IEnumerable<ActiveGroupGridItem> groups = new List<ActiveGroupGridItem>();
    protected override async Task OnInitializedAsync()
    {
        // The publish model gets the same group id that is used for the fetch below, so both refer
        // to one group.
        editContext.ActiveGroupId = Id;
        // binMaps stays null until this await completes, and Blazor may render the page before
        // that, so markup reading it must allow for null.
        binMaps = (await _binmapClient.GetBinMaps(Id)).Data;
    }
}
