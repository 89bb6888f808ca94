/*
 * Tests the outlier navigator dialog against the example batch. The first test checks that the
 * dialog lists each flagged sample and peak, and that selecting a row moves the current sample and
 * compound. The second test checks that the dialog closes when a batch opens or method editing
 * starts, and that it unsubscribes from the presentation state's events when it closes. Every test
 * closes its dialogs so that later tests on the shared host find none open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative;
using Agilent.MassSpectrometry.DataAnalysis.Quantitative.UIScriptIFImpls;
using Xunit;

/// <summary>
/// xUnit hands the same HostFixture to every class in the "Host" collection and runs those classes
/// one after another, so state left by one test is seen by the next.
/// </summary>
[Collection("Host")]
public class OutlierNavigatorTests
{
    private readonly HostFixture m_host;

    public OutlierNavigatorTests(HostFixture host)
    {
        m_host = host;
    }

    /// <summary>
    /// Finds navigator dialogs among the application's open forms, so tests can count them and
    /// close them.
    /// </summary>
    private static List<OutlierNavigatorDialog> OpenNavigators()
    {
        return Application.OpenForms.OfType<OutlierNavigatorDialog>().ToList();
    }

    /// <summary>Shows the navigator, lets it load its rows and returns its grid.</summary>
    private DataGridView ShowNavigator()
    {
        m_host.UI.MainFrame.ShowOutlierNavigator();
        // Pumps pending messages so the dialog has loaded its rows before the grid is looked up.
        Application.DoEvents();
        // Single fails unless exactly one navigator and exactly one grid of that name exist; Find
        // searches nested controls as well.
        return OpenNavigators().Single().Controls.Find("m_dataGridView", true).OfType<DataGridView>().Single();
    }

    private string Current()
    {
        // Builds the same "sample/compound" text that the row strings use.
        return m_host.UI.CurrentSampleId + "/" + m_host.UI.CurrentCompoundId;
    }

    [Fact]
    public void NavigatorListsEveryFlaggedSampleAndPeakAndNavigates()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() =>
        {
            DataGridView grid = ShowNavigator();
            try
            {
                // Showing the navigator again must reuse the open dialog rather than add a second
                // one.
                m_host.UI.MainFrame.ShowOutlierNavigator();
                Assert.Single(OpenNavigators());
                // A sample-level outlier has an empty CompoundID, which is why the first expected
                // row reads "2/".
                string[] rows = grid.Rows.Cast<DataGridViewRow>().Select(r => (DataRowView)r.DataBoundItem)
                    .Select(r => r["SampleID"] + "/" + r["CompoundID"] + " " + r["Message"]).ToArray();
                Assert.Equal(new[]
                {
                    "2/ OutlierSampleAmount: High",
                    "2/1 OutlierRetentionTime: Low",
                    "2/2 OutlierRetentionTime: Low",
                    "3/1 OutlierRetentionTime: High",
                    "3/2 OutlierQualifierResponseRatio: High",
                }, rows);

                // Row 0 names only sample 2, so the compound stays at 1 from the previous
                // selection and the result is "2/1".
                grid.Rows[3].Selected = true;
                Assert.Equal("3/1", Current());
                grid.Rows[0].Selected = true;
                Assert.Equal("2/1", Current());
                grid.Rows[2].Selected = true;
                Assert.Equal("2/2", Current());
            }
            finally
            {
                foreach (Form form in OpenNavigators())
                    form.Close();
            }
        });
    }

    [Fact]
    public void NavigatorClosesOnBatchOpenAndMethodEditing()
    {
        m_host.OpenExampleBatch();
        m_host.Run(() => ShowNavigator());
        // Opening a batch must close the navigator.
        m_host.OpenExampleBatch();
        Assert.Empty(m_host.Run(() => OpenNavigators()));

        m_host.Run(() => ShowNavigator());
        // Opening a method starts method editing, which must close the navigator too.
        m_host.Run(() => m_host.UI.ExecuteCommand(null, typeof(CmdOpenMethod), HostFixture.ExampleFolder, "Example.method.xml"));
        try
        {
            Assert.Empty(m_host.Run(() => OpenNavigators()));
            // While a method is being edited, a request to show the navigator opens nothing.
            m_host.Run(() => m_host.UI.MainFrame.ShowOutlierNavigator());
            Assert.Empty(m_host.Run(() => OpenNavigators()));
        }
        finally
        {
            // Ends method editing so later tests start outside it.
            m_host.Run(() => m_host.UI.ExecuteCommand(null, typeof(CmdCloseMethod)));
        }

        // The closed navigators leave no handlers on the presentation state.
        object state = m_host.Form.PresentationState;
        foreach (string name in new[] { "BatchFileClosing", "BatchFileOpening", "MethodEditingStarting", "MethodEditingEnding" })
        {
            // Reads the private delegate fields behind the events; a field is null when nothing is
            // subscribed, so the test substitutes an empty list.
            Delegate handlers = (Delegate)state.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(state);
            Assert.DoesNotContain(handlers?.GetInvocationList() ?? new Delegate[0], h => h.Target is OutlierNavigatorDialog);
        }
    }
}
