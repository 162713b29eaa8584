CREATE TABLE UiLayerConfig (Id INTEGER PRIMARY KEY, Name TEXT, Path TEXT, Layer INTEGER, IsCloseMainUI INTEGER, IsShowShadow INTEGER, IsPlayAnim INTEGER);
INSERT INTO UiLayerConfig VALUES
(1, 'Set', 'UI/UISet', 1, 0, 1, 1),
(2, 'Shop', 'UI/UIShop', 1, 0, 1, 1),
(3, 'WatchAds', 'UI/UIWatchAds', 1, 0, 1, 1),
(4, 'DailyGifts', 'UI/UIDailyGifts', 1, 0, 1, 1),
(5, 'BuySlotMachine', 'UI/UiBuySlotMachine', 1, 0, 1, 1),
(6, 'Rate', 'UI/UIRate', 2, 0, 1, 1),
(7, 'GameReward', 'UI/UiGameReward', 2, 0, 1, 1),
(8, 'GuideCommon', 'UI/UiGuideCommon', 2, 0, 1, 0),
(9, 'ExtraWord', 'UI/UiExtraWord', 0, 0, 1, 1),
(10, 'OutOfWord', 'UI/UiOutOfWord', 0, 0, 1, 1),
(11, 'SlotMachine', 'UI/UiSlotMachine', 0, 0, 1, 1),
(12, 'SwapGuide', 'UI/UiSwapGuide', 0, 0, 1, 0),
(13, 'GuideStep1', 'UI/UiGuideStep1', 0, 1, 0, 0),
(14, 'GuideStep2', 'UI/UiGuideStep2', 0, 1, 0, 0),
(15, 'GuideStep3', 'UI/UiGuideStep3', 0, 1, 0, 0),
(16, 'GuideStep4', 'UI/UiGuideStep4', 0, 1, 0, 0);
CREATE TABLE LevelConfig (Id INTEGER PRIMARY KEY, LevelId INTEGER, WordId INTEGER, ChapterId INTEGER);
INSERT INTO LevelConfig VALUES
(40000, 1, 1001, 30001),
(40001, 2, 1002, 30001),
(40002, 3, 1003, 30001),
(40003, 4, 1004, 30001),
(40004, 5, 1005, 30001),
(40005, 6, 1006, 30002),
(40006, 7, 1007, 30002),
(40007, 8, 1008, 30002);
CREATE TABLE ChapterConfig (Id INTEGER PRIMARY KEY, ChapterId INTEGER, RewardId INTEGER, RewardNum INTEGER, GroupId INTEGER, LevelCount INTEGER, StartLevelId INTEGER, AtlasPath TEXT, saying INTEGER, EffectPath TEXT);
INSERT INTO ChapterConfig VALUES
(30001, 1, 10010, 100, 1, 5, 40000, 'bg1.jpg', 0, ''),
(30002, 2, 10010, 150, 1, 3, 40005, 'bg2.jpg', 0, '');
CREATE TABLE PropConfig (Id INTEGER PRIMARY KEY, NameId INTEGER, DescribeId INTEGER, Price INTEGER, Value INTEGER, Extras INTEGER, ExpiryDate INTEGER);
INSERT INTO PropConfig VALUES
(10000, 20000, 20100, 80, 0, 0, 0),
(10001, 20001, 20101, 100, 0, 0, 0),
(10002, 20002, 20102, 60, 0, 0, 0),
(10003, 20003, 20103, 40, 0, 0, 0),
(10004, 20004, 20104, 100, 0, 0, 0),
(10005, 20005, 20105, 40, 50, 0, 0),
(10006, 20006, 20106, 50, 50, 0, 0),
(10007, 20007, 20107, 30, 50, 0, 0),
(10008, 20008, 20108, 20, 50, 0, 0),
(10009, 20009, 20109, 50, 50, 0, 0),
(10010, 20010, 20110, 0, 1, 0, 0),
(10024, 20024, 20124, 0, 1, 0, 0);
CREATE TABLE DescribeConfigEN (Id INTEGER PRIMARY KEY, Describe TEXT);
INSERT INTO DescribeConfigEN VALUES
(20000, 'Swap'),
(20001, 'Slot Machine'),
(20002, 'Hint'),
(20003, 'Shuffle'),
(20004, 'Theme Hint'),
(20005, 'Swap Coupon'),
(20006, 'Slot Coupon'),
(20007, 'Hint Coupon'),
(20008, 'Shuffle Coupon'),
(20009, 'Theme Hint Coupon'),
(20010, 'Gold'),
(20024, 'No Ads'),
(20033, 'You found an extra word! Fill the bar with extra words to earn gold.'),
(20035, 'Not enough gold! Get more gold in the shop.'),
(20036, 'Well done! Use a hint whenever you get stuck.'),
(20037, 'Tap two letters to swap their places. A swap costs {0} gold.'),
(20040, 'MOST POPULAR'),
(20041, 'BEST VALUE'),
(20100, 'Swap the places of two letters.'),
(20101, 'Spin the slot machine to win a prize.'),
(20102, 'Shows the next letter of a word.'),
(20103, 'Mixes the letters on the board.'),
(20104, 'Shows the theme of the level.'),
(20105, 'Half-price swap.'),
(20106, 'Half-price spin.'),
(20107, 'Half-price hint.'),
(20108, 'Half-price shuffle.'),
(20109, 'Half-price theme hint.'),
(20110, 'Gold coins to spend on props.'),
(20124, 'Removes the ads between levels.');
CREATE TABLE SigninConfig (Id INTEGER PRIMARY KEY, Day INTEGER, PropId TEXT, PropNum TEXT);
INSERT INTO SigninConfig VALUES
(1, 1, '10010', '20'),
(2, 2, '10010,10003', '20,1'),
(3, 3, '10010', '20'),
(4, 4, '10010,10002', '20,1'),
(5, 5, '10010', '20'),
(6, 6, '10010,10003', '20,1'),
(7, 7, '10010,10001,10002', '100,1,2'),
(8, 8, '10010,10002', '30,1'),
(9, 9, '10010', '30'),
(10, 10, '10010,10003', '30,1'),
(11, 11, '10010', '30'),
(12, 12, '10010,10002', '30,1'),
(13, 13, '10010', '30'),
(14, 14, '10010,10001,10002', '150,1,2'),
(15, 15, '10010', '40'),
(16, 16, '10010,10002', '40,1'),
(17, 17, '10010', '40'),
(18, 18, '10010,10003', '40,1'),
(19, 19, '10010', '40'),
(20, 20, '10010,10002', '40,1'),
(21, 21, '10010,10001,10002', '200,1,2'),
(22, 22, '10010,10003', '50,1'),
(23, 23, '10010', '50'),
(24, 24, '10010,10002', '50,1'),
(25, 25, '10010', '50'),
(26, 26, '10010,10003', '50,1'),
(27, 27, '10010', '50'),
(28, 28, '10010,10001,10002,10003', '500,2,3,3');
CREATE TABLE IapConfig (id INTEGER PRIMARY KEY, price REAL, porpid TEXT, number TEXT, discount INTEGER, sell INTEGER, DescribeID INTEGER, Time INTEGER);
INSERT INTO IapConfig VALUES
(1, 0.99, '10010', '200', 0, 1, 0, 0),
(2, 4.99, '10010', '1200', 20, 1, 20040, 0),
(3, 9.99, '10010', '2800', 40, 1, 20041, 0),
(4, 2.99, '10024', '1', 0, 1, 0, 0),
(5, 4.99, '10010,10001,10002,10003', '1000,2,3,3', 50, 1, 0, 86400),
(6, 1.99, '10010,10002', '500,5', 60, 0, 0, 0);
CREATE TABLE InterstitialConfig (id INTEGER PRIMARY KEY, purchased INTEGER, startLevel INTEGER, levelInterval INTEGER);
INSERT INTO InterstitialConfig VALUES
(1, 0, 1, 2),
(2, 0, 10, 3),
(3, 1, 1, 4),
(4, 1, 10, 6);
CREATE TABLE SlotMachineConfig (Id INTEGER PRIMARY KEY, PropId INTEGER, PropNum INTEGER, Probability INTEGER, MinLevel INTEGER, MaxLevel INTEGER);
INSERT INTO SlotMachineConfig VALUES
(1, 10002, 1, 30, 0, 5),
(2, 10003, 1, 30, 0, 5),
(3, 10001, 1, 10, 0, 5),
(4, 10010, 50, 20, 0, 5),
(5, 10010, 100, 10, 0, 5),
(6, 10002, 2, 20, 5, 100000),
(7, 10003, 2, 20, 5, 100000),
(8, 10001, 1, 10, 5, 100000),
(9, 10006, 1, 5, 5, 100000),
(10, 10007, 1, 15, 5, 100000),
(11, 10008, 1, 15, 5, 100000),
(12, 10010, 100, 15, 5, 100000);
CREATE TABLE ExtraWordConfig (Id INTEGER PRIMARY KEY, MinWordNum INTEGER, WordNum REAL, Gold INTEGER);
INSERT INTO ExtraWordConfig VALUES
(1, 0, 3.0, 25),
(2, 3, 5.0, 50),
(3, 8, 8.0, 80),
(4, 16, 10.0, 100),
(5, 26, 12.0, 120),
(6, 38, 15.0, 150),
(7, 53, 20.0, 200),
(8, 73, 25.0, 250);
