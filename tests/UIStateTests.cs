/*
 * Uses the shared host fixture to check that SetConstant overwrites duplicate keys and rejects a
 * null name, and that Constants exposes one live dictionary.
 */
using System;
using System.Collections.Generic;
using Xunit;

[Collection("Host")]
public class UIStateTests
{
    private readonly HostFixture m_host;

    public UIStateTests(HostFixture host)
    {
        m_host = host;
    }

    [Fact]
    public void SetConstantFillsTheConstantsDictionary()
    {
        m_host.Run(() =>
        {
            m_host.UI.SetConstant("Lab", "A");
            // A repeated key replaces the earlier value instead of throwing.
            m_host.UI.SetConstant("Lab", "B");
            IDictionary<string, string> constants = m_host.UI.Constants;
            Assert.Equal("B", constants["Lab"]);
            constants["Operator"] = "X";
            Assert.Same(constants, m_host.UI.Constants);
            Assert.Equal("X", m_host.UI.Constants["Operator"]);
            Assert.Throws<ArgumentNullException>(() => m_host.UI.SetConstant(null, "v"));
        });
    }
}
