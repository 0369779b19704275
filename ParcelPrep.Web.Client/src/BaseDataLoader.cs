/*
 * Serves paged rows to a BlazorTable server-side table. It builds a GET query from the controller,
 * method, optional id, extra parameters and one optional filter, then maps the server's
 * PaginatedResult into the table's PaginationResult.
 */
using BlazorTable.Components.ServerSide;
using BlazorTable.Interfaces;
using ParcelPrep.Web.Domain.Models.Infrastructure;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;

namespace ParcelPrep.Web.Client
{
  public class BaseDataLoader<T> : IDataLoader<T>
  {
    HttpClient client;
    private string controllerName;
    private int Id;
    private string methodName;
    private string httpParams;
    private string filterKey;
    private string filterValue;

    public BaseDataLoader(string controller, string method, string httpParams, HttpClient client)
        : this(controller, method, 0, client)
    {
      this.httpParams = httpParams;
    }

    public BaseDataLoader(string controller, string method, int Id, HttpClient client)
    {
      this.Id = Id;
      controllerName = controller;
      methodName = method;
      this.client = client;
    }
    public void SetFilter(string key, string value)
    {
      filterKey = key;
      filterValue = value;
    }

    public async Task<PaginationResult<T>> LoadDataAsync(FilterData? parameters)
    {
      // Example: controller Orders, method List, Id 5, filter status=open and Skip 20 give
      // Orders/List?skip=20&Id=5&status=open. The httpParams and filter value are inserted as
      // given, without escaping.
      string query = $"{controllerName}/{methodName}?skip={parameters?.Skip ?? 0}";

      if (Id != 0)
      {
        query += $"&Id={Id}";
      }

      if (!string.IsNullOrEmpty(httpParams))
      {
        query += $"&{httpParams}";
      }

      if (!string.IsNullOrEmpty(filterKey))
      {
        query += $"&{filterKey}={filterValue}";
      }

      var httpResponse = await client.GetAsync(query);
      var result = await httpResponse.Content.ReadFromJsonAsync<PaginatedResult<T>>();
      PaginationResult<T> paginationResult = new PaginationResult<T>
      {
        Records = result.Data,
        Skip = parameters?.Skip ?? 0,
        Total = result.TotalCount,
        Top = parameters?.Top ?? 0,
      };

      return paginationResult;
    }
  }
}
