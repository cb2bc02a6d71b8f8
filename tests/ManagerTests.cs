using System.Collections.Generic;
using LANNOLIX.Localization;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LANNOLIX.Localization.Tests
{
	public class ManagerTests
	{
		[Fact]
		public void WokenManagerReturnsStringOfTableSetAtRunTime()
		{
			var gameObject = new GameObject("LocalizationManager");
			LocalizationManager manager = gameObject.AddComponent<LocalizationManager>();

			manager.SetLocalizationTable(new Dictionary<string, string> { { "title", "Welcome" } });

			Assert.Equal("Welcome", manager.GetString("title"));
			Object.DestroyImmediate(gameObject);
		}
	}
}
