/*
 * Code-behind for a dialog that edits one address. A parent calls LoadAddress to set the address
 * the form shows, and CloseModal asks the cascading dialog to close.
 */
using System.Threading.Tasks;
using BlazorTable;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using ParcelPrep.Web.Client.Managers;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Domain.Models;
using ParcelPrep.Web.Domain.Models.VerifyAndConfirm;

namespace ParcelPrep.Web.Client.Pages.PackageGroup
{
    public partial class ImportGroupAddressEdit
    {
        /// <summary>
        /// Supplied by an enclosing DialogBase. The null-conditional call in CloseModal makes
        /// closing a no-op when there is none.
        /// </summary>
        [CascadingParameter] private DialogBase Dialog { get; set; }

        [Inject] private SessionStorageAccessor _sessionStorageAccessor { get; set; }
        [Inject] private IAuthorizationService _authorizationService { get; set; }
        [Inject] private IAuthenticationManager _authenticationManager { get; set; }
        /// <summary>
        /// Starts as an empty instance so the form has an object before LoadAddress runs.
        /// </summary>
        public AddressValidationVM CurrentAddress { get; set; } = new AddressValidationVM();
        
        private void CloseModal()
        {
            Dialog?.CloseModal();
        }

        public async Task LoadAddress(AddressValidationVM address)
        {
            CurrentAddress = address;
            // Needed because a parent makes this call outside the component's own events, so
            // Blazor would not re-render by itself.
            StateHasChanged();
        }
    }
}
