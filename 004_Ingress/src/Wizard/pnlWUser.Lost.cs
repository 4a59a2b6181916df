namespace Ingress.Wizard
{
    public partial class pnlWUser
    {
        /// <summary>The panel's start state: the chosen language's direction, the simple list's tab first.</summary>
        private void ApplyDefaultSettings()
        {
            Ingress.Helpers.AppHelper.ApplyFlowDirection(this);
            tabUC.SelectedIndex = 0;
        }
    }
}
