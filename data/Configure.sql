-- Configure.sdf（SQLite）: 設定・教科・項目値の変換
CREATE TABLE settings (name nvarchar(100) COLLATE NOCASE NOT NULL, value nvarchar(100), contents nvarchar(100), created datetime, modified datetime);
CREATE TABLE repositories (code nvarchar(50) NOT NULL, title nvarchar(100), installed int, question_path nvarchar(300), my_question_path nvarchar(300), print_path nvarchar(300), my_print_path nvarchar(300), image_path nvarchar(300));
CREATE TABLE PropertyConv (id int NOT NULL, bunrui nvarchar(100) COLLATE NOCASE, kigo nvarchar(100) COLLATE NOCASE, value nvarchar(300) COLLATE NOCASE, code nvarchar(1));

INSERT INTO settings (name, value, contents) VALUES ('CurrentKyoka', 'Math', '数学');
INSERT INTO settings (name, value) VALUES ('QuestionGridSave', 'ON');

INSERT INTO repositories VALUES ('Math', '数学', 1, '{root}\keirinkanHS\Math\questions', '{root}\keirinkanHS\Math\questions\MyData', '{root}\keirinkanHS\Math\prints', '{root}\keirinkanHS\Math\my_prints', '{root}\keirinkanHS\Math\images');
INSERT INTO repositories VALUES ('Science', '理科', 1, '{root}\keirinkanHS\Science\questions', '{root}\keirinkanHS\Science\questions\MyData', '{root}\keirinkanHS\Science\prints', '{root}\keirinkanHS\Science\my_prints', '{root}\keirinkanHS\Science\images');

INSERT INTO PropertyConv VALUES (1, '教科・科目', 'M', '数学', '1');
INSERT INTO PropertyConv VALUES (2, '教科・科目', 'S', '理科', '1');
INSERT INTO PropertyConv VALUES (3, '学校種', 'H', 'H', '1');
INSERT INTO PropertyConv VALUES (4, '学校種', 'JH', 'JH', '1');
INSERT INTO PropertyConv VALUES (5, '収録冊子（分類）', 'TX', '教科書', '1');
INSERT INTO PropertyConv VALUES (6, '収録冊子（分類）', 'SR', '問題集', '1');
INSERT INTO PropertyConv VALUES (7, '収録冊子（名称）', 'SM1', 'TXSM1', '1');
INSERT INTO PropertyConv VALUES (8, '収録冊子（名称）', 'SMA', 'TXSMA', '1');
INSERT INTO PropertyConv VALUES (18, '収録冊子（名称）', 'SY1', 'SRSY1', '1');
INSERT INTO PropertyConv VALUES (9, '収録冊子（名称）', 'TX01_PB', 'PB', '1');
INSERT INTO PropertyConv VALUES (10, '収録冊子（名称）', 'TX01_CB', 'CB', '1');
INSERT INTO PropertyConv VALUES (11, '問題種', 'To', '問', '1');
INSERT INTO PropertyConv VALUES (12, '問題種', 'Re', '練習問題', '1');
INSERT INTO PropertyConv VALUES (13, '著作権', 'A', '可', '1');
INSERT INTO PropertyConv VALUES (14, '著作権', 'B', '不可', '1');
INSERT INTO PropertyConv VALUES (15, '難易度', 'A', '易', '1');
INSERT INTO PropertyConv VALUES (16, '難易度', 'B', '標準', '1');
INSERT INTO PropertyConv VALUES (17, '難易度', 'C', '難', '1');
