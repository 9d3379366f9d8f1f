// Rules of SerializeHelper: a saved object comes back in the next run; a type from a foreign assembly is refused on load.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;
using Xunit;

public class RuleSaveTests : TestBase
{
	const string Key = "RuleTest";

	[Serializable]
	public class Foreign { public int Value = 7; }

	[Fact]
	public void ASavedObjectComesBackInTheNextRun()
	{
		Boot();
		Assert.Null(SerializeHelper.Deserialize<CustomSaveData.SaveField>(Key));
		var saved = new CustomSaveData.SaveField { totalPoint = 1234, selectedIndex = 2, HasFinishedTutorial = true };
		saved.unlockStatus[2] = 5;
		SerializeHelper.Serialize(Key, saved);
		PlayerPrefs.Save();
		Boot();
		var loaded = SerializeHelper.Deserialize<CustomSaveData.SaveField>(Key);
		Assert.Equal(new object[] { 1234, 2, true }, new object[] { loaded.totalPoint, loaded.selectedIndex, loaded.HasFinishedTutorial });
		Assert.Equal(new[] { 0, -1, 5, -1 }, loaded.unlockStatus.OrderBy(p => p.Key).Select(p => p.Value));
	}

	[Theory]
	[InlineData("object")]
	[InlineData("array argument")]
	[InlineData("generic argument")]
	public void ATypeFromAnotherAssemblyIsRefused(string shape)
	{
		Boot();
		// comparers hold no instance of the foreign type: only the generic argument (an array: its element) refuses them
		object value = shape == "object" ? new Foreign() : shape == "array argument" ? EqualityComparer<Foreign[]>.Default : (object)EqualityComparer<Foreign>.Default;
		SerializeHelper.Serialize(Key, value);
		Assert.Throws<SerializationException>(() => SerializeHelper.Deserialize<object>(Key));
	}
}
