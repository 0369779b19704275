/*
 * Renders an add-or-edit form for one email server configuration and saves it through the email
 * configuration client. A parent loads a record with LoadConfiguration, which copies its site and
 * subclient names into an embedded multi-select. On a valid submit the form collects those
 * selections, stamps the signed-in user's client name, and checks the client's other
 * configurations for subclients it would also claim. With no overlap it saves at once; otherwise a
 * danger-styled confirmation dialog is shown and the save runs only from that dialog's submit
 * event. A successful save shows a toast and submits the cascaded host dialog, while a failed one
 * fills ErrorMessage above the fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ParcelPrep.Web.Client.Internal;
using ParcelPrep.Web.Client.Pages.Core;
using ParcelPrep.Web.Client.Extensions;
using ParcelPrep.Web.Shared;
using ParcelPrep.Web.Shared.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DaldeZoCore.Common.Models;
using System.Security.Claims;
using ParcelPrep.Web.Client.Managers;

namespace ParcelPrep.Web.Client.Pages.EmailConfiguration;

/// <summary>
/// The roles are comma-separated, and a user in any one of the three can reach the
/// /emailServers/edit route.
/// </summary>
[Authorize(Roles = "System Administrator,Regular,No Financial Info")]
[Route("/emailServers/edit")]
public class EditEmailServerConfiguration : ComponentBase
{
    [Inject]
    private SessionStorageAccessor _sessionStorageAccessor { get; set; }

    [Inject]
    private IAuthorizationService _authorizationService { get; set; }

    [Inject]
    private IAuthenticationManager _authenticationManager { get; set; }

    /// <summary>
    /// Host dialog supplied by an ancestor component; when there is none it is null, and both calls
    /// on it use ?. so they then do nothing.
    /// </summary>
    [CascadingParameter]
    private DialogBase Dialog { get; set; }

    [Inject]
    protected NavigationManager _navigationManager { get; set; }

    [Inject]
    protected Internal.EmailConfigurationClient client { get; set; }

    [Inject]
    protected ToastService _toastService { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// The handler is attached after the first render, not at initialization, because
    /// _confirmConfigurationOverwrite only points at the rendered dialog once the reference capture
    /// in BuildRenderTree has run; before that it holds the placeholder from its initializer.
    /// Attaching only on firstRender keeps the handler from being added again on later renders,
    /// which would run the save once per extra subscription.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
            _confirmConfigurationOverwrite.OnModalSubmit += CompleteModalOverwrite;
        }
    }

    /// <summary>
    /// Runs only after EditForm's data-annotation validation passes. Site and subclient selections
    /// live in the multi-select, not in bound inputs, so they are copied onto the model here before
    /// the overlap check reads them.
    /// </summary>
    private async Task OnValidSubmit()
    {
        ErrorMessage = string.Empty;

        var user = await _authenticationManager.CurrentUser();
        // The client name is taken from the user's claims on every submit, replacing whatever the
        // loaded record held, and the lookup below is scoped to that client.
        configuration.ClientName = user.Claims.GetCurrentUserClientName();

        // ToList gives the model its own lists rather than the selector's.
        configuration.SiteNames = subclientComponent.Search.SiteNames.ToList();
        configuration.SubClientNames = subclientComponent.Search.SubclientNames.ToList();

        // Every configuration stored for this client, including the one being edited, which the Id
        // test below skips.
        var emailServerConfigurationList = (await client.GetEmailServerConfigurations(configuration.ClientName)).Data;
        var overlappingSubclients = new List<string>();

        foreach (var config in emailServerConfigurationList)
        {
            // Skipping the record with the same Id keeps an edit from clashing with its own saved
            // subclients; a new record (Id 0, shown as Add) is compared with every stored record
            // whose Id is not 0.
            if (config.Id != configuration.Id)
            {
                foreach(var subclient in config.SubClientNames)
                {
                    // Example: another configuration A holds S1 and S2, a third B holds S2, and
                    // this one selects S2 and S3; the list becomes S2, S2, since each match is
                    // added and repeats are kept, and S3 is not listed.
                    if (configuration.SubClientNames.Contains(subclient))
                    {
                        overlappingSubclients.Add(subclient);
                    }
                }  
            }
        }

        // With any overlap the save is deferred: the dialog is shown with the overlapping names,
        // and SaveConfiguration runs later only through CompleteModalOverwrite when the dialog
        // raises its submit event.
        if (overlappingSubclients.Count > 0)
        {
            _confirmConfigurationOverwrite.SetDialogState(DialogType.DANGER, $"Are you sure you want to overwrite the email configuration for these subclients {String.Join(',', overlappingSubclients)}?");
            await _confirmConfigurationOverwrite.ShowModal();
        }
        else
        {
            await SaveConfiguration();
        }
    }

    /// <summary>
    /// Shared by the direct path and the confirmed-overwrite path. On failure it shows the first
    /// server message if there is one, otherwise a generic text; it does not re-render by itself,
    /// so the caller's event handling must trigger the render that shows ErrorMessage.
    /// </summary>
    private async Task SaveConfiguration()
    {
        var result = await client.SaveEmailServerConfiguration(configuration);
        if (result.Succeeded)
        {
            _toastService.ShowToast("The email server configuration information has been saved", ToastLevel.Success);

            // Hands completion to the host dialog; with no host, the toast is the only sign of
            // success.
            Dialog?.SubmitModal();
        }
        else if (result.Messages.Count > 0)
            ErrorMessage = $"The email server configuration information could not be saved: {result.Messages.First()}.";
        else
            ErrorMessage = $"The email server configuration information could not be saved.";
    }

    /// <summary>
    /// Must match the event's void signature, so exceptions thrown by the save are caught here and
    /// shown as the error message.
    /// </summary>
    private async void CompleteModalOverwrite()
    {
        try
        {
            await SaveConfiguration();
        }
        catch (Exception)
        {
            ErrorMessage = "The email server configuration information could not be saved.";
        }
        // As a plain event handler rather than an EventCallback of this component, it gets no
        // automatic re-render; InvokeAsync runs StateHasChanged on the renderer's context so a new
        // ErrorMessage appears.
        await InvokeAsync(StateHasChanged);
    }

    private void CloseModal()
    {
        Dialog?.CloseModal();
    }

    /// <summary>
    /// Placeholder until the first render, when the reference capture in BuildRenderTree replaces
    /// it with the rendered confirmation dialog.
    /// </summary>
    private DialogBase _confirmConfigurationOverwrite = new DialogBase();

    /// <summary>
    /// Shown in the red span at the top of the form; cleared at each submit and set only by a
    /// failed save.
    /// </summary>
    private string ErrorMessage;

    /// <summary>
    /// The bound model: every input reads and writes it directly, and LoadConfiguration replaces
    /// the whole instance rather than copying fields into it.
    /// </summary>
    private EmailServerConfigurationVM configuration = new();

    /// <summary>
    /// Called from outside to show an existing record. Copies of the site and subclient lists go
    /// into the selector, so changes made there reach the record only when OnValidSubmit copies
    /// them back. The writes go to whatever subclientComponent holds at the time, which is the
    /// rendered selector only after the first render has captured it; StateHasChanged then redraws
    /// the heading and fields.
    /// </summary>
    public async Task LoadConfiguration(EmailServerConfigurationVM emailServerConfiguration)
    {
        configuration = emailServerConfiguration;
        subclientComponent.Search.SiteNames = new List<string>(configuration.SiteNames);
        subclientComponent.Search.SubclientNames = new List<string>(configuration.SubClientNames);
        StateHasChanged();
    }

    /// <summary>
    /// Placeholder like the dialog field; once the reference capture replaces it, its Search holds
    /// the live site and subclient selections.
    /// </summary>
    private SubClientMultiSelectComponent subclientComponent = new();

    /// <summary>
    /// Hand-built render tree: each frame has a fixed sequence number so the diff can match frames
    /// across renders, and the numbers must not be computed. The fragment passed to EditForm is
    /// built with its own builder, numbered from 27.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h1");
        // Id 0 marks a record not yet saved and gives Add; any other Id gives Edit.
        builder.AddContent(1, configuration.Id == 0 ? "Add" : "Edit");
        builder.AddContent(2, " Email Server Configuration");
        builder.CloseElement();
        builder.AddMarkupContent(3, "\r\n\r\n");

        // These header and body values are defaults; before showing the dialog, OnValidSubmit
        // calls SetDialogState with DANGER and a message that names the overlapping subclients.
        builder.OpenComponent<DialogBase>(4);
        builder.AddAttribute(5, "HeaderText", "Confirm Overlapping email server configurations");
        builder.AddAttribute(6, "BodyText", "Are you sure you want to overwrite email server configuration(s) for some subclient(s)?");
        builder.AddAttribute(7, "ConfirmButtonCss", "btn btn-danger");
        builder.AddAttribute(8, "ConfirmButtonText", "Yes");
        builder.AddAttribute(9, "DeclineButtonCss", "btn btn-secondary");
        builder.AddAttribute(10, "DeclineButtonText", "Cancel");
        builder.AddComponentReferenceCapture(11, value => _confirmConfigurationOverwrite = (DialogBase)value);
        builder.CloseComponent();
        builder.AddMarkupContent(12, "\r\n\r\n");

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "row mb-3");
        // The site and subclient picker sits outside the EditForm, so it takes no part in
        // validation; its selections are read through the captured reference on submit.
        builder.OpenComponent<SubClientMultiSelectComponent>(15);
        builder.AddAttribute(16, "ShowSubclientOption", true);
        builder.AddAttribute(17, "CallerProvidesSubClientList", true);
        builder.AddAttribute(18, "ShowSearch", false);
        builder.AddAttribute(19, "SiteCssClass", "col-sm-6");
        builder.AddAttribute(20, "SubclientCssClass", "col-sm-6");
        builder.AddComponentReferenceCapture(21, value => subclientComponent = (SubClientMultiSelectComponent)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(22, "\r\n\r\n");

        // Form body rendered by EditForm; the EditContext argument goes unused because each input
        // binds to a configuration field directly.
        RenderFragment<EditContext> formContent = context => formBuilder =>
        {
            // Validates the model's data-annotation attributes; OnValidSubmit fires only when they
            // all pass, and each ValidationMessage below shows its own field's failures.
            formBuilder.OpenComponent<DataAnnotationsValidator>(27);
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(28, "\r\n    ");

            formBuilder.OpenElement(29, "div");
            formBuilder.AddAttribute(30, "class", "row mb-3");
            formBuilder.OpenElement(31, "span");
            formBuilder.AddAttribute(32, "class", "text-danger");
            // A null or empty ErrorMessage renders an empty span, so the row stays in place but
            // shows nothing.
            formBuilder.AddContent(33, ErrorMessage);
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(34, "\r\n    ");

            formBuilder.OpenElement(35, "div");
            formBuilder.AddAttribute(36, "class", "row mb-3");
            formBuilder.OpenElement(37, "div");
            formBuilder.AddAttribute(38, "class", "col-sm-12 col-md-4");
            formBuilder.AddMarkupContent(39, "<label class=\"form-label\">Primary SMTP Server</label>\r\n            ");
            formBuilder.OpenComponent<InputText>(40);
            formBuilder.AddAttribute(41, "class", "form-control");
            formBuilder.AddAttribute(42, "Value", configuration.PrimarySmtpServer);
            // Each input gets Value, ValueChanged and ValueExpression: the callback writes the
            // edit back to configuration, and the expression names the field so the EditContext
            // can tie validation state and messages to it.
            formBuilder.AddAttribute(43, "ValueChanged", EventCallback.Factory.Create<string>(this, value => configuration.PrimarySmtpServer = value));
            formBuilder.AddAttribute(44, "ValueExpression", (Expression<Func<string>>)(() => configuration.PrimarySmtpServer));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(45, "\r\n            ");
            formBuilder.OpenComponent<ValidationMessage<string>>(46);
            formBuilder.AddAttribute(47, "For", (Expression<Func<string>>)(() => configuration.PrimarySmtpServer));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(48, "\r\n    ");

            formBuilder.OpenElement(49, "div");
            formBuilder.AddAttribute(50, "class", "row mb-3");
            formBuilder.OpenElement(51, "div");
            formBuilder.AddAttribute(52, "class", "col-sm-12 col-md-4");
            formBuilder.AddMarkupContent(53, "<label class=\"form-label\">Primary SMTP Server Port</label>\r\n            ");
            // InputNumber<int> parses the typed text to an int; text that does not parse is
            // reported as a validation error instead of being written to the port.
            formBuilder.OpenComponent<InputNumber<int>>(54);
            formBuilder.AddAttribute(55, "class", "form-control");
            formBuilder.AddAttribute(56, "Value", configuration.PrimarySmtpServerPort);
            formBuilder.AddAttribute(57, "ValueChanged", EventCallback.Factory.Create<int>(this, value => configuration.PrimarySmtpServerPort = value));
            formBuilder.AddAttribute(58, "ValueExpression", (Expression<Func<int>>)(() => configuration.PrimarySmtpServerPort));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(59, "\r\n            ");
            formBuilder.OpenComponent<ValidationMessage<int>>(60);
            formBuilder.AddAttribute(61, "For", (Expression<Func<int>>)(() => configuration.PrimarySmtpServerPort));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(62, "\r\n\r\n    ");

            formBuilder.OpenElement(63, "div");
            formBuilder.AddAttribute(64, "class", "row mb-3");
            formBuilder.OpenElement(65, "div");
            formBuilder.AddAttribute(66, "class", "col-sm-12 col-md-4");
            formBuilder.AddMarkupContent(67, "<label class=\"form-label\">Secondary SMTP Server</label>\r\n            ");
            formBuilder.OpenComponent<InputText>(68);
            formBuilder.AddAttribute(69, "class", "form-control");
            formBuilder.AddAttribute(70, "Value", configuration.SecondarySmtpServer);
            formBuilder.AddAttribute(71, "ValueChanged", EventCallback.Factory.Create<string>(this, value => configuration.SecondarySmtpServer = value));
            formBuilder.AddAttribute(72, "ValueExpression", (Expression<Func<string>>)(() => configuration.SecondarySmtpServer));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(73, "\r\n            ");
            formBuilder.OpenComponent<ValidationMessage<string>>(74);
            formBuilder.AddAttribute(75, "For", (Expression<Func<string>>)(() => configuration.SecondarySmtpServer));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(76, "\r\n    ");

            formBuilder.OpenElement(77, "div");
            formBuilder.AddAttribute(78, "class", "row mb-3");
            formBuilder.OpenElement(79, "div");
            formBuilder.AddAttribute(80, "class", "col-sm-12 col-md-4");
            formBuilder.AddMarkupContent(81, "<label class=\"form-label\">Secondary SMTP Server Port</label>\r\n            ");
            formBuilder.OpenComponent<InputNumber<int>>(82);
            formBuilder.AddAttribute(83, "class", "form-control");
            formBuilder.AddAttribute(84, "Value", configuration.SecondarySmtpServerPort);
            formBuilder.AddAttribute(85, "ValueChanged", EventCallback.Factory.Create<int>(this, value => configuration.SecondarySmtpServerPort = value));
            formBuilder.AddAttribute(86, "ValueExpression", (Expression<Func<int>>)(() => configuration.SecondarySmtpServerPort));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(87, "\r\n            ");
            formBuilder.OpenComponent<ValidationMessage<int>>(88);
            formBuilder.AddAttribute(89, "For", (Expression<Func<int>>)(() => configuration.SecondarySmtpServerPort));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(90, "    \r\n    \r\n    ");

            formBuilder.OpenElement(91, "div");
            formBuilder.AddAttribute(92, "class", "row mb-3");
            formBuilder.OpenElement(93, "div");
            formBuilder.AddAttribute(94, "class", "col-sm-12 col-md-4");
            formBuilder.AddMarkupContent(95, "<label class=\"form-label\">SMTP User Name</label>\r\n            ");
            formBuilder.OpenComponent<InputText>(96);
            formBuilder.AddAttribute(97, "class", "form-control");
            formBuilder.AddAttribute(98, "Value", configuration.SmtpUserName);
            formBuilder.AddAttribute(99, "ValueChanged", EventCallback.Factory.Create<string>(this, value => configuration.SmtpUserName = value));
            formBuilder.AddAttribute(100, "ValueExpression", (Expression<Func<string>>)(() => configuration.SmtpUserName));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(101, "\r\n            ");
            formBuilder.OpenComponent<ValidationMessage<string>>(102);
            formBuilder.AddAttribute(103, "For", (Expression<Func<string>>)(() => configuration.SmtpUserName));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(104, "\r\n    ");

            formBuilder.OpenElement(105, "div");
            formBuilder.AddAttribute(106, "class", "row mb-3");
            formBuilder.OpenElement(107, "div");
            formBuilder.AddAttribute(108, "class", "col-sm-12 col-md-4");
            formBuilder.AddMarkupContent(109, "<label class=\"form-label\">SMTP Password</label>\r\n            ");
            formBuilder.OpenComponent<InputText>(110);
            // Extra attributes such as type pass through to the rendered input, so the password is
            // masked while still bound to SmtpPassword.
            formBuilder.AddAttribute(111, "type", "password");
            formBuilder.AddAttribute(112, "class", "form-control");
            formBuilder.AddAttribute(113, "Value", configuration.SmtpPassword);
            formBuilder.AddAttribute(114, "ValueChanged", EventCallback.Factory.Create<string>(this, value => configuration.SmtpPassword = value));
            formBuilder.AddAttribute(115, "ValueExpression", (Expression<Func<string>>)(() => configuration.SmtpPassword));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(116, "\r\n            ");
            formBuilder.OpenComponent<ValidationMessage<string>>(117);
            formBuilder.AddAttribute(118, "For", (Expression<Func<string>>)(() => configuration.SmtpPassword));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(119, "\r\n\r\n    ");

            formBuilder.OpenElement(120, "div");
            formBuilder.AddAttribute(121, "class", "row mb-3");
            formBuilder.OpenElement(122, "div");
            formBuilder.AddAttribute(123, "class", "col-sm-12 col-md-4");
            formBuilder.AddMarkupContent(124, "<label class=\"form-label\">From Email Address</label>\r\n            ");
            formBuilder.OpenComponent<InputText>(125);
            formBuilder.AddAttribute(126, "class", "form-control");
            formBuilder.AddAttribute(127, "Value", configuration.FromAddress);
            formBuilder.AddAttribute(128, "ValueChanged", EventCallback.Factory.Create<string>(this, value => configuration.FromAddress = value));
            formBuilder.AddAttribute(129, "ValueExpression", (Expression<Func<string>>)(() => configuration.FromAddress));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(130, "\r\n            ");
            formBuilder.OpenComponent<ValidationMessage<string>>(131);
            formBuilder.AddAttribute(132, "For", (Expression<Func<string>>)(() => configuration.FromAddress));
            formBuilder.CloseComponent();
            formBuilder.CloseElement();
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(133, "\r\n\r\n    ");

            formBuilder.OpenElement(134, "div");
            formBuilder.AddAttribute(135, "class", "d-flex justify-content-end");
            formBuilder.OpenElement(136, "button");
            // type=button keeps this button from submitting the form; it only closes the host
            // dialog, and nothing is saved.
            formBuilder.AddAttribute(137, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseModal));
            formBuilder.AddAttribute(138, "type", "button");
            formBuilder.AddAttribute(139, "class", "btn btn-secondary me-4");
            formBuilder.AddContent(140, "Cancel");
            formBuilder.CloseElement();
            formBuilder.AddMarkupContent(141, "\r\n        ");
            // The only submit button: clicking it makes EditForm validate and then, if valid, call
            // OnValidSubmit.
            formBuilder.AddMarkupContent(142, "<button type=\"submit\" class=\"btn btn-primary\"><span class=\"oi oi-plus me-2 text-white\"></span> Save</button>");
            formBuilder.CloseElement();
        };

        builder.OpenComponent<EditForm>(23);
        builder.AddAttribute(24, "Model", configuration);
        // EventCallback.Factory ties the handler to this component, so after OnValidSubmit
        // completes the component re-renders and shows any ErrorMessage set on the direct save
        // path.
        builder.AddAttribute(25, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
        builder.AddAttribute(26, "ChildContent", formContent);
        builder.CloseComponent();
    }
}
