/*
 * Holds the constant strings used to reach the server: two base addresses, then, for each area, a
 * resource path and an action name per call. Each ResourcePath is relative and gets appended to
 * the base address by Client.Send. Each Action is a plain name paired with that path. The areas
 * differ in the authorization scheme word they keep: Basic for authentication, Bearer for machines
 * and maintenances. Because these are const, their values are compiled into the code that reads
 * them, so changing one means rebuilding those callers.
 */
using Renrazo.Entities;

namespace Renrazo.Server.Client
{
    public static class ClientConstants
    {
        public static class BaseEndpoint
        {
            /// <summary>
            /// Client.Send joins the base and the path without adding a slash, so the trailing
            /// slash here and the missing leading slash on every ResourcePath must stay in step.
            /// </summary>
            public const string BaseApi = "http://maintenance.customer.example/";
            /// <summary>
            /// This is the BaseApi prefix plus one more segment, and it also ends in a slash.
            /// </summary>
            public const string BaseAttachmentsApi = "http://maintenance.customer.example/site/";
        }

        public static class Authentication
        {
            public static class HeaderKey
            {
                /// <summary>
                /// Holds an authorization scheme word, not a header name; Machines and Maintenances
                /// hold Bearer instead.
                /// </summary>
                public const string Authorization = "Basic";
            }

            public static class Login
            {
                public const string ResourcePath = "api/login";
                /// <summary>
                /// Comes from RequestActions rather than a literal, which compiles only because
                /// that member is itself a compile-time constant.
                /// </summary>
                public const string Action = RequestActions.LoginUser;
            }

            public static class Logout
            {
                public const string ResourcePath = "api/logout";
                public const string Action = "logoutUser";
            }

            public static class Token
            {
                public const string ResourcePath = "api/token";
                public const string Action = "checkToken";
            }
        }

        public static class Machines
        {
            public static class HeaderKey
            {
                public const string Authorization = "Bearer";
            }

            public static class GetMachines
            {
                public const string ResourcePath = "api/apparecchiature";
                public const string Action = "getMachines";
            }
        }

        public static class Maintenances
        {
            public static class HeaderKey
            {
                public const string Authorization = "Bearer";
            }

            public static class GetMaintenances
            {
                public const string ResourcePath = "api/manutenzioni";
                public const string Action = "getMaintenances";
            }

            public static class GetLists
            {
                public const string ResourcePath = "api/liste";
                public const string Action = "getLists";
            }

            public static class GetForm
            {
                public const string ResourcePath = "api/form";
                public const string Action = "getForm";
            }

            public static class CreateMaintenance
            {
                /// <summary>
                /// Extends the GetMaintenances path by one segment, so the two routes differ only
                /// by that suffix.
                /// </summary>
                public const string ResourcePath = "api/manutenzioni/nuova";
                public const string Action = "createMaintenance";
            }

            public static class GetAttachments
            {
                public const string ResourcePath = "api/allegati";
                public const string Action = "getAttachments";
            }

            public static class GetPdf
            {
                public const string ResourcePath = "api/report";
                public const string Action = "getReport";
            }

            public static class Print
            {
                public const string ResourcePath = "api/stampa";
                public const string Action = "printMaintenance";
            }
        }
    }
}
