/*
 * Declares one asynchronous lookup that takes an account balance request and returns an IResult
 * wrapping the calculated balance.
 */
using ParcelPrep.Web.Domain.Models.Account;
using DaldeZoCore.Common.Models;

namespace ParcelPrep.Web.Domain.Interfaces
{
    /// <summary>
    /// Balances of billing accounts.
    /// </summary>
    public interface IAccountProcessor
    {
        Task<IResult<AccountCalculatedBalanceResponse>> GetCalculatedBalance(AccountCalculatedBalanceRequest request);
    }
}
