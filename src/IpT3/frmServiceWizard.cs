/*
 * Walks the user through four steps (pick a service, place it in a zone, choose an access policy
 * with optional client hosts per zone, pick a providing host) and then hands the choices to
 * Wizard.RuleBuilder for refFirewall. Each Next button disables its own group and reveals the next
 * one, so earlier answers are locked once passed, and the Go button appears only after the
 * provider step. Load fills the service combo from ServiceCompilation and every client list plus
 * the provider combo from the firewall's Hosts, so refFirewall must be set before the form is
 * shown.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using IpTableFrontEnd;
using IpT3;

namespace IpT3
{
    public partial class frmServiceWizard : Form
    {
        /// <summary>
        /// Firewall the wizard reads hosts from and passes to RuleBuilder; Load dereferences it, so
        /// a null value there throws NullReferenceException.
        /// </summary>
        public Firewall refFirewall;

        public frmServiceWizard()
        {
            InitializeComponent();
        }

        private void frmServiceWizard_Load(object sender, EventArgs e)
        {
            // Items are the clsService objects themselves, so the combo shows their ToString text
            // and SelectedItem can be cast back in button2_Click.
            foreach (clsService thisService in ServiceCompilation.getServices().Values)
                this.cmbServices.Items.Add(thisService);

            // The same ZoneIpv4 instance goes into all four zone lists and the provider combo;
            // e.g. three hosts give three entries in each of the five controls.
            foreach (ZoneIpv4 thisHosts in this.refFirewall.Hosts.Values)
            {
                chkListBoxClientsLan.Items.Add(thisHosts);
                chkListBoxClientsDMZ.Items.Add(thisHosts);
                chkListBoxClientsLocal.Items.Add(thisHosts);
                chkListBoxClientsOUTSIDE.Items.Add(thisHosts);

                this.cmbProvider.Items.Add(thisHosts);
            }
        }

        private void btnNext1_Click(object sender, EventArgs e)
        {
            // Without a selection the click does nothing, which keeps SelectedItem non-null when
            // button2_Click casts it.
            if (cmbServices.SelectedIndex >= 0)
            {
                grp1.Enabled = false;
                grp2.Visible = true;
            }
        }

        /// <summary>
        /// Handler for the step-2 Next button; no check is needed because Local starts checked in
        /// grp2.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            grp2.Enabled = false;
            grp3.Visible = true;
        }

        private void button2_Click(object sender, EventArgs e)
        {

            // Local starts checked and the four radios share grp2, so with the shown handlers one
            // of these branches sets Placement.
            IpT3.Wizard.SLayout layoutSwich = new IpT3.Wizard.SLayout();

            if (radioLocal.Checked)
            {
                layoutSwich.Placement = IpT3.Wizard.EPlacement.Local;
            }
            else if (radioLan.Checked)
            {
                layoutSwich.Placement = IpT3.Wizard.EPlacement.Internal;
            }
            else if (radioDmz.Checked)
            {
                layoutSwich.Placement = IpT3.Wizard.EPlacement.DMZ;
            }
            else if (radioExternal.Checked)
            {
                layoutSwich.Placement = IpT3.Wizard.EPlacement.External;
            }

            // The table is created for every policy but filled only for Protected; ticks left in
            // the lists are ignored when Public or Private is chosen.
            layoutSwich.ClientList = new Hashtable();
            if (radioPublic.Checked)
            {
                layoutSwich.AccessPolicy = IpT3.Wizard.EPolicy.Public;
            }
            else if (radioPrivate.Checked)
            {
                layoutSwich.AccessPolicy = IpT3.Wizard.EPolicy.Private;
            }
            else
            {
                layoutSwich.AccessPolicy = IpT3.Wizard.EPolicy.Protected;

                // Keys are host name and zone, so a host ticked in two zone lists gets a rule pair
                // for each zone.
                foreach (ZoneIpv4 item in chkListBoxClientsLan.CheckedItems)
                {

                    // Each checked host becomes an element tagged with the zone of the list it was
                    // ticked in: LAN maps to Internal, Local to Local, DMZ to DMZ, OUTSIDE to
                    // External.
                    IpT3.Wizard.THEOneElement tmpElelemnt = new IpT3.Wizard.THEOneElement();

                    tmpElelemnt.host = item;
                    tmpElelemnt.Placement = IpT3.Wizard.EPlacement.Internal;

                    layoutSwich.ClientList.Add(item.Name + "/" + tmpElelemnt.Placement, tmpElelemnt);


                }

                foreach (ZoneIpv4 item in chkListBoxClientsLocal.CheckedItems)
                {

                    IpT3.Wizard.THEOneElement tmpElelemnt = new IpT3.Wizard.THEOneElement();

                    tmpElelemnt.host = item;
                    tmpElelemnt.Placement = IpT3.Wizard.EPlacement.Local;

                    layoutSwich.ClientList.Add(item.Name + "/" + tmpElelemnt.Placement, tmpElelemnt);
                }

                foreach (ZoneIpv4 item in chkListBoxClientsDMZ.CheckedItems)
                {

                    IpT3.Wizard.THEOneElement tmpElelemnt = new IpT3.Wizard.THEOneElement();

                    tmpElelemnt.host = item;
                    tmpElelemnt.Placement = IpT3.Wizard.EPlacement.DMZ;

                    layoutSwich.ClientList.Add(item.Name + "/" + tmpElelemnt.Placement, tmpElelemnt);
                }

                foreach (ZoneIpv4 item in chkListBoxClientsOUTSIDE.CheckedItems)
                {

                    IpT3.Wizard.THEOneElement tmpElelemnt = new IpT3.Wizard.THEOneElement();

                    tmpElelemnt.host = item;
                    tmpElelemnt.Placement = IpT3.Wizard.EPlacement.External;

                    layoutSwich.ClientList.Add(item.Name + "/" + tmpElelemnt.Placement, tmpElelemnt);

                }

            }


            // cmbProvider.SelectedItem is non-null here because btnCreate only becomes visible
            // after btnNext4_Click's selection check; the form closes right after the rules are
            // built.
            IpT3.Wizard.RuleBuilder(this.refFirewall, (clsService)cmbServices.SelectedItem, layoutSwich, (ZoneIpv4)cmbProvider.SelectedItem, false);
            this.Close();

        }

        private void btnNext3_Click(object sender, EventArgs e)
        {
            grp3.Enabled = false;
            grp4.Visible = true;
        }

        /// <summary>
        /// Fires on both check and uncheck, so the client lists are enabled only while Protected is
        /// selected; ticks already made stay in place when they are disabled.
        /// </summary>
        private void radioProtected_CheckedChanged(object sender, EventArgs e)
        {
            chkListBoxClientsLan.Enabled = radioProtected.Checked;
            chkListBoxClientsLocal.Enabled = radioProtected.Checked;
            chkListBoxClientsOUTSIDE.Enabled = radioProtected.Checked;
            chkListBoxClientsDMZ.Enabled = radioProtected.Checked;
        }

        /// <summary>
        /// Last step: the Go button is revealed only once a provider is chosen.
        /// </summary>
        private void btnNext4_Click(object sender, EventArgs e)
        {
            if (this.cmbProvider.SelectedIndex >= 0)
            {
                grp4.Enabled = false;
                this.btnCreate.Visible = true;
            }
        }


    }
}
