// Stand-in for the ZendeskApi_v2 client library and the Zendesk helpdesk behind it: only the members
// the Diagnostics tool (DiagnosticsForm) calls. The helpdesk is a folder named by the environment variable
// ZENDESK_HELPDESK_DIR holding JSON files: tickets/<id>.json, users/<id>.json, uploads/<token>.json
// and comments/<ticket id>_<n>.json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using ZendeskApi_v2.Models.Shared;
using ZendeskApi_v2.Models.Tickets;
using ZendeskApi_v2.Models.Users;

namespace ZendeskApi_v2
{
    public class ZendeskApi
    {
        public Requests.Tickets Tickets { get; }
        public Requests.Users Users { get; }
        public Requests.Attachments Attachments { get; }

        public ZendeskApi(string yourZendeskUrl, string user, string apiToken)
        {
            string dir = Environment.GetEnvironmentVariable("ZENDESK_HELPDESK_DIR");
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                throw new DirectoryNotFoundException("Helpdesk folder not found: " + dir);
            }
            this.Tickets = new Requests.Tickets(dir);
            this.Users = new Requests.Users(dir);
            this.Attachments = new Requests.Attachments(dir);
        }
    }
}

namespace ZendeskApi_v2.Requests
{
    public abstract class Store
    {
        private readonly string dir;

        protected Store(string dir)
        {
            this.dir = dir;
        }

        protected T Read<T>(string kind, object id)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(this.dir, kind, id + ".json")));
        }

        protected string Write(string kind, string name, object value)
        {
            string folder = Directory.CreateDirectory(Path.Combine(this.dir, kind)).FullName;
            string path = Path.Combine(folder, name + ".json");
            File.WriteAllText(path, JsonConvert.SerializeObject(value, Formatting.Indented));
            return path;
        }

        protected int Count(string kind, string pattern)
        {
            string folder = Path.Combine(this.dir, kind);
            return Directory.Exists(folder) ? Directory.GetFiles(folder, pattern).Length : 0;
        }
    }

    public class Tickets : Store
    {
        public Tickets(string dir) : base(dir) { }

        public IndividualTicketResponse GetTicket(long id)
        {
            return new IndividualTicketResponse { Ticket = this.Read<Ticket>("tickets", id) };
        }

        public IndividualTicketResponse UpdateTicket(Ticket ticket)
        {
            Ticket stored = this.Read<Ticket>("tickets", ticket.Id);
            if (ticket.Comment != null)
            {
                this.Write("comments", ticket.Id + "_" + (this.Count("comments", ticket.Id + "_*.json") + 1), ticket.Comment);
            }
            return new IndividualTicketResponse { Ticket = stored };
        }
    }

    public class Users : Store
    {
        public Users(string dir) : base(dir) { }

        public IndividualUserResponse GetUser(long id)
        {
            return new IndividualUserResponse { User = this.Read<User>("users", id) };
        }
    }

    public class Attachments : Store
    {
        public Attachments(string dir) : base(dir) { }

        public Upload UploadAttachment(ZenFile file)
        {
            Upload upload = new Upload { Token = Guid.NewGuid().ToString("N") };
            this.Write("uploads", upload.Token, file);
            return upload;
        }
    }
}

namespace ZendeskApi_v2.Models.Tickets
{
    public class CustomField
    {
        public long Id { get; set; }
        public object Value { get; set; }
    }

    public class Comment
    {
        public string Body { get; set; }
        public bool Public { get; set; }
        public IList<string> Uploads { get; set; }
    }

    public class Ticket
    {
        public long? Id { get; set; }
        public long? RequesterId { get; set; }
        public IList<CustomField> CustomFields { get; set; }
        public Comment Comment { get; set; }
    }

    public class IndividualTicketResponse
    {
        public Ticket Ticket { get; set; }
    }
}

namespace ZendeskApi_v2.Models.Users
{
    public class User
    {
        public long? Id { get; set; }
        public string Email { get; set; }
    }

    public class IndividualUserResponse
    {
        public User User { get; set; }
    }
}

namespace ZendeskApi_v2.Models.Shared
{
    public class ZenFile
    {
        public string ContentType { get; set; }
        public byte[] FileData { get; set; }
        public string FileName { get; set; }
    }

    public class Upload
    {
        public string Token { get; set; }
    }
}
