// Stand-in for the sign-in service the API trusts (not rebuilt): an OpenID discovery document, its
// key set and a client-credentials token endpoint that signs a JWT with an RSA key made at start,
// carrying the claims the settings give each client.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace Ixdalin.StandIn
{
    public class SignInClient
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public List<SignInClaim> Claims { get; set; } = new List<SignInClaim>();
    }

    public class SignInClaim
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public static class SignIn
    {
        public static void MapSignIn(this WebApplication app)
        {
            var issuer = app.Configuration["SignIn:Issuer"].TrimEnd('/');
            var clients = app.Configuration.GetSection("SignIn:Clients").Get<List<SignInClient>>();
            var rsa = RSA.Create(2048);
            var keyId = Guid.NewGuid().ToString("N");
            var signingKey = new RsaSecurityKey(rsa) { KeyId = keyId };
            var handler = new JsonWebTokenHandler();

            // A real OpenID provider's discovery document also has fields such as
            // authorization_endpoint, response_types_supported and subject_types_supported. This
            // one holds only what JwtBearer reads to find the issuer and signing keys.
            app.MapGet("/.well-known/openid-configuration", () => Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = issuer,
                ["jwks_uri"] = issuer + "/.well-known/openid-configuration/jwks",
                ["token_endpoint"] = issuer + "/connect/token",
                ["grant_types_supported"] = new[] { "client_credentials" },
                ["id_token_signing_alg_values_supported"] = new[] { SecurityAlgorithms.RsaSha256 },
            }));

            app.MapGet("/.well-known/openid-configuration/jwks", () =>
            {
                var parameters = rsa.ExportParameters(false);
                return Results.Json(new
                {
                    keys = new[]
                    {
                        new { kty = "RSA", use = "sig", alg = SecurityAlgorithms.RsaSha256, kid = keyId, n = Base64UrlEncoder.Encode(parameters.Modulus), e = Base64UrlEncoder.Encode(parameters.Exponent) }
                    }
                });
            });

            app.MapPost("/connect/token", async (HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                if (form["grant_type"] != "client_credentials")
                {
                    return Results.Json(new { error = "unsupported_grant_type" }, statusCode: StatusCodes.Status400BadRequest);
                }

                // The client id and secret are read only from the form body. An OAuth 2.0 server
                // must also accept them in an HTTP Basic Authorization header, but here such a
                // request gets invalid_client.
                var client = clients.FirstOrDefault(c => c.ClientId == form["client_id"] && c.ClientSecret == form["client_secret"]);
                if (client == null)
                {
                    return Results.Json(new { error = "invalid_client" }, statusCode: StatusCodes.Status400BadRequest);
                }

                var claims = new List<Claim> { new Claim("sub", client.ClientId), new Claim("client_id", client.ClientId) };
                claims.AddRange(client.Claims.Select(c => new Claim(c.Type, c.Value)));
                var lifetime = TimeSpan.FromHours(1);
                var token = handler.CreateToken(new SecurityTokenDescriptor
                {
                    Issuer = issuer,
                    Subject = new ClaimsIdentity(claims),
                    Expires = DateTime.UtcNow.Add(lifetime),
                    SigningCredentials = new SigningCredentials(signingKey, SecurityAlgorithms.RsaSha256),
                });
                return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = (int)lifetime.TotalSeconds });
            });
        }
    }
}
