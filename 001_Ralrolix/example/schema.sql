-- The example's table, also read by the tests.
CREATE TABLE present (
    id      integer PRIMARY KEY,
    name    varchar(100) NOT NULL,
    price   numeric(10, 2) NOT NULL,
    state   varchar(10),
    created timestamp NOT NULL
);
INSERT INTO present (id, name, price, state, created) VALUES
    (1, 'Canvas bag', 120.00, '上架', '2026-01-05 10:00'),
    (2, 'Travel mug', 80.50, '上架', '2026-01-06 10:00'),
    (3, 'Desk lamp', 260.00, '下架', '2026-01-07 10:00'),
    (4, 'Tea set', 300.00, '上架', '2026-01-08 10:00'),
    (5, 'Laptop bag', 450.00, '上架', '2026-01-09 10:00'),
    (6, 'Umbrella', 60.00, NULL, '2026-01-10 10:00'),
    (7, 'Notebook', 25.00, '下架', '2026-01-11 10:00');
