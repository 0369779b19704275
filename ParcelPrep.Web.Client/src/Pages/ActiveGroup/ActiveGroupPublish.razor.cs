/*
 * Modal form that publishes an active group, limited to System Administrators. On initialization
 * it loads the group by the Id parameter and copies its id, description and start date into a
 * publish view model. The type is copied only when the load succeeds. Submitting sends that model
 * to be published, then either completes the cascading dialog or shows the first returned message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using ParcelPrep.Web.Domain.Models;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Client.Pages.ActiveGroup
{
    [Microsoft.AspNetCore.Authorization.Authorize(Roles = "System Administrator")]
    public partial class ActiveGroupPublish
    {
        [Inject]
        private Managers.SessionStorageAccessor _sessionStorageAccessor { get; set; }

        [Inject]
        private IAuthorizationService _authorizationService { get; set; }

        [Inject]
        private Managers.IAuthenticationManager _authenticationManager { get; set; }

        [Inject]
        private ActiveGroupClient _activeGroupClient { get; set; }

        public ActiveGroupPublishVM activeGroupVM { get; private set; } = new();

        [Parameter]
        public int Id { get; set; }

        [CascadingParameter]
        private ParcelPrep.Web.Client.Pages.Core.DialogBase Dialog { get; set; }

        private string ErrorMessage = string.Empty;
        private bool submittingForm = false;
        private string type = string.Empty;

        protected override async Task OnInitializedAsync()
        {
            var result = await _activeGroupClient.GetActiveGroupById(Id);

            if (result.Succeeded)
            {
                ActiveGroupVM ag = result.Data;
                activeGroupVM.ActiveGroupId = ag.Id;
                activeGroupVM.Description = ag.Description;
                // MinValue is treated as "no start date". For example, an unset group starts with
                // today's UTC date at midnight, while a set one shows its LocalStartDate.
                if (ag.StartDateUtc == DateTime.MinValue)
                {
                    activeGroupVM.StartDate = DateTime.UtcNow.Date;
                } else
                {
                    activeGroupVM.StartDate = ag.LocalStartDate;
                }

                type = ag.Type;
            }
        }

        private void CloseModal()
        {
            Dialog?.CloseModal();
        }

        protected async Task OnValidSubmit()
        {
            submittingForm = true;
            // submittingForm stays true across the await and is cleared at the end whatever the
            // outcome.
            IResult retVal = await _activeGroupClient.Publish(activeGroupVM);

            if (retVal != null && retVal.Succeeded)
            {
                Dialog?.SubmitModal();
            }
            else
            {
                // If the result or its Messages is null, or the list is empty, ErrorMessage
                // becomes null.
                ErrorMessage = retVal?.Messages?.FirstOrDefault();
            }

            submittingForm = false;
        }
    }
}
