/*
 * Declares a callback signature that receives a single boolean outcome.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace belnofen.security.dl30.LCA
{
    public delegate void BuildResult(bool rslt);
}
