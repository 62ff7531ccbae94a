-- Tables of the shopping-list database (1Trip.cdb). SMALLINT columns read back as Int16 and INT
-- columns as Int32; InventoryList.InventoryId and ShoppingList.ShopId number themselves.
CREATE TABLE HomeLocation (HomeLocId INT PRIMARY KEY, Descr TEXT, Notes TEXT);
CREATE TABLE Item (ItemId INT PRIMARY KEY, Descr TEXT, Notes TEXT, Qty SMALLINT, Unit TEXT);
CREATE TABLE SpecialItem (SpecialItemId INT PRIMARY KEY, Descr TEXT, Notes TEXT, Qty SMALLINT, Unit TEXT);
CREATE TABLE Recipe (RecipeId INT PRIMARY KEY, Descr TEXT, Notes TEXT);
CREATE TABLE RecipeItem (RecipeItemId INT PRIMARY KEY, RecipeId INT, Descr TEXT, Notes TEXT, Qty SMALLINT, Unit TEXT);

-- Where each home location (RecType 20), item (30), recipe item (35) and special item (38) sits.
CREATE TABLE Inventory (InventoryId INT PRIMARY KEY, HomeLocSeq SMALLINT, HomeItemSeq SMALLINT, RecType SMALLINT, Id INT);
-- RecipeId holds the RecipeItemIds of the chosen recipes.
CREATE TABLE SelectedRecipes (Id INT, RecipeId INT);
CREATE TABLE SelectedSpecialItems (Id INT PRIMARY KEY, SpecialItemId INT);

CREATE TABLE InventoryList (InventoryId INTEGER PRIMARY KEY, HomeLocSeq SMALLINT, HomeItemSeq SMALLINT, RecType SMALLINT, Id INT,
    Descr TEXT, Notes TEXT, Qty SMALLINT, Unit TEXT, Buy SMALLINT);
CREATE TABLE BuyItem (BuyId INT PRIMARY KEY, ItemId INT, RecType SMALLINT, Qty SMALLINT, Unit TEXT);

CREATE TABLE Store (StoreId INT PRIMARY KEY, StoreName TEXT, Notes TEXT);
CREATE TABLE StoreLocation (StoreLocId INT PRIMARY KEY, Descr TEXT, Notes TEXT);
-- Where each store (RecType 10), store location (20) and item (30, 35, 38) sits in the stores.
CREATE TABLE ShopList (StoreSeq SMALLINT, StoreLocSeq SMALLINT, ItemSeq SMALLINT, RecType SMALLINT, Id INT);
CREATE TABLE ShoppingList (ShopId INTEGER PRIMARY KEY, StoreSeq SMALLINT, StoreLocSeq SMALLINT, ItemSeq SMALLINT, RecType SMALLINT, Id INT,
    Descr TEXT, Notes TEXT, Qty SMALLINT, Unit TEXT, Buy SMALLINT);
