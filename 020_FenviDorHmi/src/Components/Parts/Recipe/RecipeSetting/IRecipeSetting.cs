/*
 * Recipe column settings: an optional recipe group Guid, a common label flag, and one item setting
 * per column with an enable flag, title description id and numeric limit. It also carries an int
 * version.
 */
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Components.Parts.Recipe.RecipeSetting
{
    public interface IRecipeSetting
    {
        /// <summary>
        /// Gets 配方分组ID
        /// </summary>
        /// <value>配方分组ID</value>
        Guid? RecipeId { get; }

        /// <summary>
        /// Gets 配方公共设置
        /// </summary>
        /// <value>配方公共设置</value>
        IRecipeCommonSetting RecipeCommonSetting { get; }

        /// <summary>
        /// Gets 配方元件设置
        /// </summary>
        /// <value>配方元件设置</value>
        IEnumerable<IRecipeItemSetting> RecipeConfigures { get; }

        int Version { get; }
    }

    public interface IRecipeCommonSetting
    {
        /// <summary>
        /// Gets 是否使用标注名
        /// </summary>
        /// <value>是否使用标注名</value>
        bool UseLabel { get; }
    }
    
    public interface IRecipeItemSetting
    {
        bool IsUse { get; }

        Guid TitleDescriptionId { get; }

        INumericLimitData NumericLimit { get; }
    }

    public interface INumericLimitData
    {
        /// <summary>
        /// MinLimit and MaxLimit are variables rather than fixed numbers, paired with the UseLimit
        /// flag.
        /// </summary>
        bool UseLimit { get; }
        Common.IVariable MinLimit { get; }
        Common.IVariable MaxLimit { get; }
    }
}
