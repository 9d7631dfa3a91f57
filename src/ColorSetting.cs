/*
 * Central lookup for UI colours and rank sprites. Most colours are built from 0–255 channel values
 * through GetColorByRGB. Rank sprites are loaded once from Resources and cached.
 */
using UnityEngine;

public static class ColorSetting {
    // 1~ 100 배경색 중 지정하기
    public static Color weaponBackgroundColor = (Color)new Color32(185, 154, 94, 255);
    private static Sprite[] spriteRankArray = null;

    public static Sprite GetRankSprite(int gradeIndex) {
        if (spriteRankArray == null) {
            // Loads lazily on the first call and caches the result for every later call.
            // gradeIndex must lie within the loaded array or the indexer throws.
            spriteRankArray = Resources.LoadAll<Sprite>("rankpack");
        }
        return spriteRankArray[gradeIndex];
    }
    
    public static Color GetColorByPrice(long price) {
        return Color.white;
    }

    private static Color GetColorByRGB(float r, float g, float b) {
        // Converts 0–255 channels to Unity's 0–1 range, for example 82 becomes about 0.32. Alpha
        // is left at the default of 1.
        return new Color(r / 255f, g / 255f, b / 255f);
    }

    public static Color GetBuyAbleColor(bool isAbleToBuy) {
        // Dark grey when an item can't be bought, yellow when it can.
        if (!isAbleToBuy) {
            return GetColorByRGB(82f, 82f, 82f);
        }
        return GetColorByRGB(241f, 220f, 62f);
    }

    public static Color GetBuyAbleTextColor(bool isAbleToBuy) {
        if (!isAbleToBuy) {
            return Color.red;
        }
        return Color.white;
    }

    public static Color GetFreeGoodsColor(bool isAbleToGet) {
        // Grey when the item can't be taken, orange when it can.
        if (!isAbleToGet) {
            return Color.gray;
        }
        return GetColorByRGB(255f, 135f, 00f);
    }

    // 출현 가능!
    public static Color GetLotteryItemColor() {
        return GetColorByRGB(255, 255, 56);
    }
    
    public static Color GetQuestRewardColor(bool isAbleToGet) {
        // Near-black grey when the reward is unavailable, purple when it is available.
        if (!isAbleToGet) {
            return GetColorByRGB(58, 58, 58);
        }
        return GetColorByRGB(119, 37, 255);
    }

    public static Color GetQuestFreeReward(bool isAbleToGet) {
        // Same grey as the quest reward when unavailable, gold when available.
        if (!isAbleToGet) {
            return GetColorByRGB(58, 58, 58);
        }
        return GetColorByRGB(255, 221, 00); 
    }
}
