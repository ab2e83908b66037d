// Stand-in for ClickOnce (System.Deployment.Application), which Mono ships empty: this program is never
// network deployed here, so IsNetworkDeployed is false and CurrentDeployment throws, as ClickOnce does for a
// program started outside it. Compiled into each assembly that names these types.
using System;

namespace System.Deployment.Application
{
    internal class ApplicationDeployment
    {
        private ApplicationDeployment() { }

        public static bool IsNetworkDeployed
        {
            get { return false; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidDeploymentException("Application is not network deployed."); }
        }

        public string DataDirectory
        {
            get { throw new InvalidDeploymentException("Application is not network deployed."); }
        }

        public UpdateCheckInfo CheckForDetailedUpdate()
        {
            throw new InvalidDeploymentException("Application is not network deployed.");
        }

        public bool Update()
        {
            throw new InvalidDeploymentException("Application is not network deployed.");
        }
    }

    internal class UpdateCheckInfo
    {
        public bool UpdateAvailable { get; private set; }
        public bool IsUpdateRequired { get; private set; }
        public Version AvailableVersion { get; private set; }
    }

    internal class DeploymentException : SystemException
    {
        public DeploymentException(string message) : base(message) { }
    }

    internal class InvalidDeploymentException : DeploymentException
    {
        public InvalidDeploymentException(string message) : base(message) { }
    }

    internal class DeploymentDownloadException : DeploymentException
    {
        public DeploymentDownloadException(string message) : base(message) { }
    }
}
