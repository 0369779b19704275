/*
 * Edits one active group's bin maps in an inline table, where rows can be added, deleted, saved
 * and published. OnParametersSetAsync and OnInitializedAsync each fetch the group by ActiveGroupId
 * and then its bin maps. OnParametersSetAsync adds a blank row when that list is empty. Saving and
 * publishing both rely on IsValid. Publish opens a dialog, and its submit handler, wired after the
 * first render, navigates to the history page.
 */
using BlazorTable;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.ActiveGroup;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace ParcelPrep.Web.Client.Pages.BinMap
{
	public partial class InlineEdit
	{
		[Parameter]
		public int ActiveGroupId { get; set; }
		[Inject]
		private SessionStorageAccessor _sessionStorageAccessor { get; set; }
		[Inject]
		protected ToastService _toastService { get; set; }
		[Inject]
		private BinMapClient _binmapClient { get; set; }
		[Inject]
		private NavigationManager _navigationManager { get; set; }
		[Inject]
		private ActiveGroupClient _activeGroupClient { get; set; }

		[Inject]
		private IAuthorizationService _authorizationService { get; set; }
		[Inject]
		private IAuthenticationManager _authenticationManager { get; set; }
		private ITable<BinMapVM> Table;
		/// <summary>
		/// Each reload replaces this list with the server's rows, so unsaved local edits are
		/// dropped whenever a reload happens.
		/// </summary>
		private List<BinMapVM> binmaps = new List<BinMapVM>();

		private ActiveGroupVM _currentActiveGroup;
		private ActiveGroupPublish _currentActiveGroupForm = new ActiveGroupPublish();
		private DialogBase activeGroupDialog = new DialogBase();
		protected override async Task OnParametersSetAsync()
		{
			var res = await _activeGroupClient.GetActiveGroupById(ActiveGroupId);

			if (res.Succeeded)
			{
				_currentActiveGroup = res.Data;
				binmaps = (await _binmapClient.GetBinMaps(ActiveGroupId)).Data;
				if (!binmaps.Any())
				{
					AddRow();
				}
			}
		}
		protected override async Task OnInitializedAsync()
		{
			var activeGroup = await _activeGroupClient.GetActiveGroupById(ActiveGroupId);
			if (activeGroup.Succeeded)
			{
				_currentActiveGroup = activeGroup.Data;
				binmaps = (await _binmapClient.GetBinMaps(ActiveGroupId)).Data;
				if (!activeGroup.Data.IsPublished)
				{
					Table.ToggleEditMode();
				}
			}
		}
		protected override void OnAfterRender(bool firstRender)
		{
			if (firstRender)
			{
				// Subscribing only on the first render attaches the handler once; without this
				// check, every render would add it again.
				activeGroupDialog.OnModalSubmit += CompleteModalPublish;
			}
		}

		public async Task LoadActiveGroup(int activeGroupId)
		{
			// The new id is stored so that AddRow and later reloads use this group;
			// StateHasChanged re-renders the table with the new rows.
			ActiveGroupId = activeGroupId;
			binmaps = (await _binmapClient.GetBinMaps(activeGroupId)).Data;
			if (!binmaps.Any())
			{
				AddRow();
			}
			StateHasChanged();

		}
		/// <summary>
		/// Defaults the publish start date to midnight UTC of the day after today.
		/// </summary>
		ActiveGroupPublishVM editContext = new ActiveGroupPublishVM { StartDate = DateTime.UtcNow.Date.AddDays(1) };
		async Task OnRowDelete(BinMapVM vm)
		{
			// Rows with no Id, or Id 0, exist only on the client, so they are removed locally with
			// no server call.
			if (vm.Id.GetValueOrDefault() == 0)
			{
				binmaps.Remove(vm);
				StateHasChanged();
			}
			else
			{
				var res = await _binmapClient.DeleteBinMap(vm.Id.Value);
				if (res.Succeeded)
				{
					// After a successful delete the list is reloaded from the server; if the
					// delete fails, the list is left as it was.
					binmaps = (await _binmapClient.GetBinMaps(ActiveGroupId)).Data;
				}
			}
		}
		async Task SaveBinMaps()
		{
			if (IsValid())
			{
				var res = await _binmapClient.InsertOrUpdateBinMaps(binmaps);
				if (res.Succeeded)
				{
					this._navigationManager.NavigateTo("/binmaps/history", false);
				}
			}
		}

		async Task Publish()
		{
			await _binmapClient.InsertOrUpdateBinMaps(binmaps);
			if (IsValid())
			{
				await activeGroupDialog.ShowModal();
			}
		}

		async void CompleteModalPublish()
		{
			_navigationManager.NavigateTo("/binmaps/history", false);
		}

		bool IsValid()
		{
			// A row fails when its Bincode or Zipcode is null, empty or whitespace; a single toast
			// covers all failures, with wording for one row or many.
			if (binmaps.Any(x => string.IsNullOrWhiteSpace(x.Bincode) || string.IsNullOrWhiteSpace(x.Zipcode)))
			{
				if (binmaps.Count == 1)
					_toastService.ShowToast("Please provide at least one valid binmap", ToastLevel.Error);
				else
					_toastService.ShowToast("Please provide valid binmaps", ToastLevel.Error);
				return false;
			}
			return true;
		}

		void AddRow()
		{

			// New rows carry the current group id and no Id, which OnRowDelete treats as unsaved.
			binmaps.Add(new BinMapVM
			{
				FkActiveGroupId = this.ActiveGroupId
			});
		}
	}
}
