// Stand-in for the sign-in service's user management SDK (Auth0.ManagementApi): the working client.
// Users and roles are kept in the JSON file <DataFolder>/auth0-users.json; the four roles of the
// application (System Administrator, Financial User, Regular, No Financial Info) exist from the start.
using System.Dynamic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using Auth0.ManagementApi.Models;
using Auth0.ManagementApi.Paging;
using Microsoft.Extensions.Configuration;

namespace Auth0.ManagementApi
{
    /// <summary>
    /// The management client over the local user file. The data folder is the setting "DataFolder"
    /// ("data" when unset); ticket addresses start with the setting "Auth0:Authority".
    /// </summary>
    public class ManagementApiClient : IManagementApiClient
    {
        /// <summary>
        /// Unlike the SDK's client, which calls the service over HTTPS with a domain and an access
        /// token, this one reads and writes a local JSON file through one shared UserStore.
        /// </summary>
        public ManagementApiClient(IConfiguration configuration)
        {
            var store = new UserStore(Path.Combine(Path.GetFullPath(configuration["DataFolder"] ?? "data"), "auth0-users.json"));
            this.Users = new UsersClient(store);
            this.Roles = new RolesClient(store);
            this.Tickets = new TicketsClient(store, configuration["Auth0:Authority"]);
        }

        public IUsersClient Users { get; }

        public IRolesClient Roles { get; }

        public ITicketsClient Tickets { get; }
    }

    public class UsersClient : IUsersClient
    {
        private readonly UserStore store;

        public UsersClient(UserStore store)
        {
            this.store = store;
        }

        /// <summary>
        /// The users matching request.Query (empty, user_id:… or email:…), by e-mail, one page of them.
        /// </summary>
        public Task<IPagedList<User>> GetAllAsync(GetUsersRequest request, PaginationInfo pagination)
        {
            pagination ??= new PaginationInfo();
            // Only an empty search, user_id: or email: works here, each matched exactly. The
            // service accepts a much wider search syntax, and any other query throws
            // ArgumentException here rather than the SDK's API exception.
            var query = Regex.Match(request?.Query ?? string.Empty, "^\\s*(?:(user_id|email):\"?([^\"]*)\"?)?\\s*$");
            if (!query.Success)
            {
                throw new ArgumentException($"The search '{request.Query}' is not supported: use user_id:… or email:….");
            }

            return this.store.Read(data =>
            {
                var users = data.Users.Where(u => !query.Groups[1].Success
                    || (query.Groups[1].Value == "user_id" ? u.UserId == query.Groups[2].Value : string.Equals(u.Email, query.Groups[2].Value, StringComparison.OrdinalIgnoreCase)))
                    .OrderBy(u => u.Email, StringComparer.OrdinalIgnoreCase).ToList();
                var start = pagination.PageNo * pagination.PerPage;
                var page = users.Skip(start).Take(pagination.PerPage).Select(u => u.ToUser()).ToList();
                // The paging figures, total included, are filled even when IncludeTotals is false,
                // whereas the service returns totals only when asked for them.
                return (IPagedList<User>)new PagedList<User>(page, new PagingInformation(start, pagination.PerPage, page.Count, users.Count));
            });
        }

        public Task<User> CreateAsync(UserCreateRequest request)
        {
            // Bad input throws ArgumentException, and a duplicate e-mail throws
            // InvalidOperationException. The SDK instead raises its API exception, which carries
            // the service's status code.
            if (string.IsNullOrWhiteSpace(request.Connection) || string.IsNullOrWhiteSpace(request.Password) || !Regex.IsMatch(request.Email ?? string.Empty, @"^[^@\s]+@[^@\s]+$"))
            {
                throw new ArgumentException("A connection, a password and a valid e-mail address are required.");
            }

            return this.store.Write(data =>
            {
                if (data.Users.Any(u => string.Equals(u.Email, request.Email, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new InvalidOperationException("The user already exists.");
                }

                // VerifyEmail is ignored, so no verification mail goes out and EmailVerified stays
                // false. The service itself can send a verification mail on creation.
                var user = new StoredUser
                {
                    UserId = "auth0|" + Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant(),
                    Email = request.Email.Trim(),
                    FullName = request.FullName,
                    Connection = request.Connection,
                    CreatedAt = DateTime.UtcNow,
                    Metadata = UserStore.Merge(new Dictionary<string, string>(), request.UserMetadata)
                };
                data.Users.Add(user);
                return user.ToUser();
            });
        }

        /// <summary>
        /// Sets the name and blocked flag that are given, and merges the metadata (a null value removes a key).
        /// </summary>
        public Task<User> UpdateAsync(string id, UserUpdateRequest request)
        {
            return this.store.Write(data =>
            {
                var user = UserStore.Find(data, id);
                user.FullName = request.FullName ?? user.FullName;
                user.Blocked = request.Blocked ?? user.Blocked;
                // Metadata is kept as text only. Numbers, booleans and nested objects come back as
                // strings, whereas the service keeps their JSON types.
                user.Metadata = UserStore.Merge(user.Metadata, request.UserMetadata);
                return user.ToUser();
            });
        }

        /// <summary>
        /// The user's roles; none for an unknown user.
        /// </summary>
        public Task<IPagedList<Role>> GetRolesAsync(string userId)
        {
            return this.store.Read(data =>
            {
                var ids = data.Users.FirstOrDefault(u => u.UserId == userId)?.RoleIds ?? new List<string>();
                var roles = data.Roles.Where(r => ids.Contains(r.Id)).Select(r => new Role { Id = r.Id, Name = r.Name }).ToList();
                return (IPagedList<Role>)new PagedList<Role>(roles, new PagingInformation(0, roles.Count, roles.Count, roles.Count));
            });
        }

        public Task AssignRolesAsync(string userId, AssignRolesRequest request)
        {
            return this.store.Write(data =>
            {
                var user = UserStore.Find(data, userId);
                if (request.Roles == null || request.Roles.Length == 0)
                {
                    throw new ArgumentException("At least one role is required.");
                }

                foreach (var id in request.Roles)
                {
                    if (!data.Roles.Any(r => r.Id == id))
                    {
                        throw new ArgumentException($"The role '{id}' does not exist.");
                    }

                    if (!user.RoleIds.Contains(id))
                    {
                        user.RoleIds.Add(id);
                    }
                }

                return true;
            });
        }

        public Task RemoveRolesAsync(string userId, AssignRolesRequest request)
        {
            return this.store.Write(data => UserStore.Find(data, userId).RoleIds.RemoveAll(id => request.Roles?.Contains(id) == true));
        }
    }

    public class RolesClient : IRolesClient
    {
        private readonly UserStore store;

        public RolesClient(UserStore store)
        {
            this.store = store;
        }

        public Task<IPagedList<Role>> GetAllAsync(GetRolesRequest request)
        {
            return this.store.Read(data =>
            {
                var roles = data.Roles.Select(r => new Role { Id = r.Id, Name = r.Name }).ToList();
                return (IPagedList<Role>)new PagedList<Role>(roles, new PagingInformation(0, roles.Count, roles.Count, roles.Count));
            });
        }
    }

    public class TicketsClient : ITicketsClient
    {
        private readonly UserStore store;
        private readonly string domain;

        public TicketsClient(UserStore store, string domain)
        {
            this.store = store;
            this.domain = (domain ?? string.Empty).TrimEnd('/');
        }

        /// <summary>
        /// A password-change ticket for a known user: {Auth0:Authority}/lo/reset with the client,
        /// connection, e-mail and a new ticket id in the query.
        /// </summary>
        public Task<Ticket> CreatePasswordChangeTicketAsync(PasswordChangeTicketRequest request)
        {
            // The address is built locally and its ticket id is stored nowhere, whereas the
            // service issues and later honours its own ticket. The client id and connection id are
            // copied into the address unchecked.
            return this.store.Read(data =>
            {
                if (!data.Users.Any(u => string.Equals(u.Email, request.Email, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new KeyNotFoundException("The user does not exist.");
                }

                string Escape(string value) => Uri.EscapeDataString(value ?? string.Empty);
                return new Ticket
                {
                    Value = $"{this.domain}/lo/reset?client_id={Escape(request.ClientId)}&connection={Escape(request.ConnectionId)}" +
                        $"&email={Escape(request.Email)}&ticket={Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant()}#"
                };
            });
        }
    }

    /// <summary>
    /// The user file. Each call reads the file and, for a change, writes it back, one call at a time.
    /// </summary>
    public class UserStore
    {
        private static readonly SemaphoreSlim Gate = new SemaphoreSlim(1, 1);
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { WriteIndented = true };
        private static readonly string[] DefaultRoles = { "System Administrator", "Financial User", "Regular", "No Financial Info" };
        private readonly string path;

        public UserStore(string path)
        {
            this.path = path;
        }

        public Task<T> Read<T>(Func<StoredData, T> read)
        {
            return this.Use(read, false);
        }

        public Task<T> Write<T>(Func<StoredData, T> change)
        {
            return this.Use(change, true);
        }

        public static StoredUser Find(StoredData data, string userId)
        {
            return data.Users.FirstOrDefault(u => u.UserId == userId) ?? throw new KeyNotFoundException("The user does not exist.");
        }

        /// <summary>
        /// Sets each top-level value of metadata (an object, dictionary or dynamic metadata) as text;
        /// a null value removes the key.
        /// </summary>
        public static Dictionary<string, string> Merge(Dictionary<string, string> values, object metadata)
        {
            var result = new Dictionary<string, string>(values ?? new Dictionary<string, string>());
            IEnumerable<KeyValuePair<string, object>> pairs = metadata switch
            {
                null => Array.Empty<KeyValuePair<string, object>>(),
                Metadata m => m.Values.Select(p => new KeyValuePair<string, object>(p.Key, p.Value)),
                IDictionary<string, object> d => d,
                _ => JsonSerializer.SerializeToElement(metadata).EnumerateObject()
                    .Select(p => new KeyValuePair<string, object>(p.Name, p.Value.ValueKind == JsonValueKind.Null ? null : p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText()))
            };
            foreach (var pair in pairs)
            {
                if (pair.Value == null)
                {
                    result.Remove(pair.Key);
                }
                else
                {
                    result[pair.Key] = pair.Value.ToString();
                }
            }

            return result;
        }

        private async Task<T> Use<T>(Func<StoredData, T> use, bool write)
        {
            await Gate.WaitAsync();
            try
            {
                var data = File.Exists(this.path) ? JsonSerializer.Deserialize<StoredData>(await File.ReadAllTextAsync(this.path)) : new StoredData();
                var changed = !File.Exists(this.path);
                foreach (var name in DefaultRoles.Where(n => !data.Roles.Any(r => r.Name == n)))
                {
                    data.Roles.Add(new StoredRole { Id = "rol_" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(name)))[..16].ToLowerInvariant(), Name = name });
                    changed = true;
                }

                var result = use(data);
                if (write || changed)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(this.path));
                    await File.WriteAllTextAsync(this.path, JsonSerializer.Serialize(data, Json));
                }

                return result;
            }
            finally
            {
                Gate.Release();
            }
        }
    }

    public class StoredData
    {
        public List<StoredRole> Roles { get; set; } = new List<StoredRole>();
        public List<StoredUser> Users { get; set; } = new List<StoredUser>();
    }

    public class StoredRole
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class StoredUser
    {
        public string UserId { get; set; }
        public string Email { get; set; }
        public string FullName { get; set; }
        public string Connection { get; set; }
        public bool Blocked { get; set; }
        public bool EmailVerified { get; set; }
        public DateTime CreatedAt { get; set; }
        public Dictionary<string, string> Metadata { get; set; } = new Dictionary<string, string>();
        public List<string> RoleIds { get; set; } = new List<string>();

        public User ToUser()
        {
            return new User { UserId = this.UserId, Email = this.Email, FullName = this.FullName, Blocked = this.Blocked, EmailVerified = this.EmailVerified, UserMetadata = new Metadata(this.Metadata) };
        }
    }
}

namespace Auth0.ManagementApi.Models
{
    /// <summary>
    /// A user's metadata, read as dynamic members (user.UserMetadata.clientName); a missing key reads as null.
    /// </summary>
    public class Metadata : DynamicObject
    {
        public Metadata(IDictionary<string, string> values)
        {
            this.Values = new Dictionary<string, string>(values ?? new Dictionary<string, string>());
        }

        public IReadOnlyDictionary<string, string> Values { get; }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = this.Values.TryGetValue(binder.Name, out var value) ? value : null;
            return true;
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return this.Values.Keys;
        }
    }
}
