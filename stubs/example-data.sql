-- Example data, standing for what the handheld's desktop side used to prepare in the database.
-- Item ids run from 1, special item ids from 101 and recipe item ids from 201.
INSERT INTO HomeLocation VALUES (1, 'Fridge', ''), (2, 'Pantry', ''), (3, 'Bathroom', ''), (4, 'Freezer', '');
INSERT INTO Item VALUES
    (1, 'Milk', '', 2, 'L'), (2, 'Eggs', 'free range', 12, 'pcs'), (3, 'Butter', '', 1, 'pack'),
    (4, 'Rice', '', 1, 'kg'), (5, 'Coffee', '', 1, 'bag'), (6, 'Toothpaste', '', 1, 'tube'),
    (7, 'Soap', '', 2, 'bars'), (8, 'Frozen peas', '', 1, 'bag');
INSERT INTO SpecialItem VALUES (101, 'Birthday candles', '', 1, 'box'), (102, 'Champagne', 'for the party', 1, 'bottle');
INSERT INTO Recipe VALUES (1, 'Pancakes', ''), (2, 'Spaghetti bolognese', '');
INSERT INTO RecipeItem VALUES
    (201, 1, 'Flour', '', 1, 'kg'), (202, 1, 'Maple syrup', '', 1, 'bottle'),
    (203, 2, 'Spaghetti', '', 500, 'g'), (204, 2, 'Minced beef', '', 500, 'g'),
    (205, 2, 'Tomato sauce', 'no added sugar', 1, 'jar');
INSERT INTO Inventory VALUES
    (1, 1, 0, 20, 1), (2, 1, 1, 30, 1), (3, 1, 2, 30, 2), (4, 1, 3, 30, 3), (5, 1, 4, 35, 204), (6, 1, 5, 38, 102),
    (7, 2, 0, 20, 2), (8, 2, 1, 30, 4), (9, 2, 2, 30, 5), (10, 2, 3, 35, 201), (11, 2, 4, 35, 202),
    (12, 2, 5, 35, 203), (13, 2, 6, 35, 205), (14, 2, 7, 38, 101),
    (15, 3, 0, 20, 3), (16, 3, 1, 30, 6), (17, 3, 2, 30, 7),
    (18, 4, 0, 20, 4), (19, 4, 1, 30, 8);
INSERT INTO Store VALUES (1, 'Supermarket', ''), (2, 'Pharmacy', '');
INSERT INTO StoreLocation VALUES (1, 'Dairy', ''), (2, 'Baking', ''), (3, 'Pasta and rice', ''),
    (4, 'Meat and frozen', ''), (5, 'Drinks', ''), (6, 'Hygiene', '');
INSERT INTO ShopList VALUES
    (1, 0, 0, 10, 1),
    (1, 1, 0, 20, 1), (1, 1, 1, 30, 1), (1, 1, 2, 30, 2), (1, 1, 3, 30, 3),
    (1, 2, 0, 20, 2), (1, 2, 1, 35, 201), (1, 2, 2, 35, 202), (1, 2, 3, 38, 101),
    (1, 3, 0, 20, 3), (1, 3, 1, 30, 4), (1, 3, 2, 35, 203), (1, 3, 3, 35, 205),
    (1, 4, 0, 20, 4), (1, 4, 1, 35, 204), (1, 4, 2, 30, 8),
    (1, 5, 0, 20, 5), (1, 5, 1, 30, 5), (1, 5, 2, 38, 102),
    (2, 0, 0, 10, 2),
    (2, 1, 0, 20, 6), (2, 1, 1, 30, 6), (2, 1, 2, 30, 7);
