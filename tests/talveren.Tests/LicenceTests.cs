/*
 * Checks the licence state that VersionCheck.checkLicense derives from the First Start and Last
 * Start values under the machine's talveren License key. It also checks that key files without a
 * valid signature are neither registered nor honoured once stored. Each test rewrites that key
 * through starts, which then runs the check. The constructor saves both values and the Options
 * licence fields, and Dispose writes them back, so each test leaves the machine and the add-in as
 * it found them.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace talveren.Tests
{
	/// <summary>The start-up licence check: evaluation from the first start, its end, and keys refused.</summary>
	public class LicenceTests : IDisposable
	{
		const string licence = @"SOFTWARE\talveren\License";
		readonly object firstStart, lastStart;
		readonly int licenseType, evaluationPeriod;

		public LicenceTests()
		{
			// Reading Outlook.Host runs its static constructor, so the add-in has started before
			// the saved values are read.
			Assert.NotNull(Outlook.Host);
			licenseType = Options.licenseType;
			evaluationPeriod = Options.evaluationPeriod;
			RegistryKey key = Registry.LocalMachine.CreateSubKey(licence);
			firstStart = key.GetValue("First Start");
			lastStart = key.GetValue("Last Start");
		}

		public void Dispose()
		{
			// Deleting the whole tree also drops any Key value a test stored; only the two start
			// dates are written back, and only if they existed.
			Registry.LocalMachine.DeleteSubKeyTree(licence, false);
			RegistryKey key = Registry.LocalMachine.CreateSubKey(licence);
			if (firstStart != null) key.SetValue("First Start", firstStart);
			if (lastStart != null) key.SetValue("Last Start", lastStart);
			Options.licenseType = licenseType;
			Options.evaluationPeriod = evaluationPeriod;
		}

		/// <summary>
		/// day(-1) gives yesterday as yyyy-MM-dd in the invariant culture, the form the tests store
		/// and compare.
		/// </summary>
		static string day(int fromToday) { return DateTime.Today.AddDays(fromToday).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }

		static void starts(string first, string last)
		{
			// Starts from an empty key; a null argument leaves that value absent, as on a first
			// start.
			Registry.LocalMachine.DeleteSubKeyTree(licence, false);
			RegistryKey key = Registry.LocalMachine.CreateSubKey(licence);
			if (first != null) key.SetValue("First Start", first);
			if (last != null) key.SetValue("Last Start", last);
			VersionCheck.checkLicense();
		}

		[Fact]
		public void FirstStartBeginsThirtyDaysOfEvaluation()
		{
			starts(null, null);
			Assert.Equal(0, Options.licenseType);
			Assert.Equal(30, Options.evaluationPeriod);
			Assert.Equal(day(0), Registry.LocalMachine.OpenSubKey(licence).GetValue("First Start"));
		}

		[Theory]
		[InlineData(-29, 0, 1)]
		[InlineData(-30, -1, 0)]
		public void EvaluationCountsTheDaysLeftThenEnds(int firstStart, int type, int daysLeft)
		{
			// Days left are 30 minus the days since the first start: 29 days ago leaves 1, and 30
			// days ago ends the evaluation with type -1 and 0 days.
			starts(day(firstStart), day(-1));
			Assert.Equal(type, Options.licenseType);
			Assert.Equal(daysLeft, Options.evaluationPeriod);
		}

		[Theory]
		[InlineData(1)]    // the last start lies after today
		[InlineData(null)] // the first start lies after today
		public void ClockSetBackEndsTheEvaluation(int? lastStart)
		{
			// With 1, the first start is three days ago and the last start is tomorrow; with null,
			// the first start is five days ahead and no last start is stored.
			starts(day(lastStart == null ? 5 : -3), lastStart == null ? null : day(lastStart.Value));
			Assert.Equal(-1, Options.licenseType);
		}

		[Theory]
		[InlineData("not a key")]
		[InlineData("<Key><ProductID>{0}</ProductID><LicenseType>2</LicenseType><Owner>Pat User</Owner><PurchaseID>1</PurchaseID><Signature>AAEC</Signature></Key>")]
		public void KeysWithoutValidSignatureAreRefused(string text)
		{
			string file = Path.Combine(Outlook.Home, "refused.gf");
			// string.Format puts the product ID into {0}; text without a placeholder is written
			// unchanged.
			File.WriteAllText(file, string.Format(text, Options.productID));
			starts(day(-1), day(-1));
			Assert.False(VersionCheck.register(file));
			Assert.Null(Registry.LocalMachine.OpenSubKey(licence).GetValue("Key"));
			// nor does such a key count when it is found stored
			Registry.LocalMachine.CreateSubKey(licence).SetValue("Key", File.ReadAllText(file));
			VersionCheck.checkLicense();
			Assert.Equal(0, Options.licenseType);
			// A first start yesterday leaves 30 - 1 = 29 days, so the refused key changed nothing.
			Assert.Equal(29, Options.evaluationPeriod);
		}
	}
}
